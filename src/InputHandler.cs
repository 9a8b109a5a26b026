/*
 * Reduces the first touch on Android and iOS, or the mouse elsewhere, to one set of per-frame
 * flags and a screen position for other scripts to read. While input is active, it raycasts 3D
 * colliders from the main camera, reports a tap when press and release hit the same transform, and
 * detects one horizontal swipe per hold.
 */
using System;
using UnityEngine;

public class InputHandler : MonoBehaviour {
	public Vector2 inputVector;
	public bool inputSignalDown;
	public bool inputSignalHold;
	public bool inputSignalUp;

	public bool inputSignalSwipe;

	public bool rightClickDown;

	Vector2 inputOrigin;
	private float swipeDistance = 100f;

	bool swiped;

	bool mobilePlatform;

	void Start () {
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
			mobilePlatform = true;
		}
	}

    public bool HitNameContains(string s)
    {
        // This is true only on the press frame, and only when a collider was hit that frame,
        // because inputHit is cleared at the start of every Update.
        if (inputSignalDown && inputHit)
            return inputHit.name.Contains(s);

        return false;
    }

	public Transform inputHit;
	public Transform inputTapped;
	Transform downHit;
	Ray ray;
	RaycastHit hit;

	void Update () {
		if (PauseMenu.paused) {
			return;
		}
		inputHit = null;

		if(mobilePlatform && Input.touchCount > 0){
			inputVector = Input.touches[0].position;
			inputSignalDown = Input.touches[0].phase == TouchPhase.Began;
			inputSignalHold = true;
			inputSignalUp = Input.touches[0].phase == TouchPhase.Ended;
		}else{
			inputVector = Input.mousePosition;
			inputSignalDown = Input.GetMouseButtonDown(0);
			inputSignalHold = Input.GetMouseButton(0);
			inputSignalUp = Input.GetMouseButtonUp(0);
			rightClickDown = Input.GetMouseButtonDown(1);
		}


		if(inputSignalDown){
			inputOrigin = inputVector;
		}
		
		if(inputSignalDown || inputSignalHold || inputSignalUp || rightClickDown){
			ray  = Camera.main.ScreenPointToRay(inputVector);
			if(Physics.Raycast(ray, out hit)){
				inputHit = hit.transform;
			}
		}
		
		if(inputSignalDown){
			downHit = inputHit;
		}
		
		
		if(inputSignalUp){
			// A release over the same transform as the press counts as a tap, including when both
			// are null; ButtonPress goes to this object and its children.
			if(downHit == inputHit){
				inputTapped = inputHit;
				if(inputHit != null){
					BroadcastMessage("ButtonPress", hit.transform, SendMessageOptions.DontRequireReceiver);
				}
			}else{
				inputTapped = null;
			}
		}
		
		if(inputSignalHold){
			// Fires once per hold, when the pointer is more than 100 pixels from where it went
			// down; moving from x 300 to 180 sends (1,0), and moving right sends (-1,0).
			if(Vector3.Distance(inputOrigin, inputVector) > swipeDistance && !swiped){
				Vector2 direction;
				if (inputOrigin.x > inputVector.x) direction = new Vector2(1f,0f);
				else direction = new Vector2(-1f, 0f);
				BroadcastMessage ("InputSwipe", direction, SendMessageOptions.DontRequireReceiver);
				swiped = true;
			}
		}
		// Between holds, the origin tracks the pointer and the swipe latch resets.
		if(!inputSignalHold){
			inputOrigin = inputVector;
			swiped = false;
		}
	}



}
