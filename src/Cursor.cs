/*
 * Draws its own world-space cursor in place of the hidden system one and moves it to the mouse
 * each frame, except while paused. Callers can switch between this object's sprite and a targeting
 * sprite, tint it, aim it at a focus point, or pull it toward a position with ForceToPosition
 * until StopForcing. A left click hides the active sprite for 0.05 seconds. Start must run before
 * the color, show and hide methods, since they read currentCursor.
 */
using UnityEngine;
using System.Collections;

public class Cursor : MonoBehaviour {
	public enum CursorType{
		Default,
		Targeting,
	}

	Vector2 oldMousePos = Vector2.zero;

	const float DEFAULT_MOVE_SPEED = 1.4f;
	

	private GameObject currentCursor;
	[SerializeField] GameObject targetingCursor;

	bool movingToPosition;
	Vector2 intendedPosition;

	bool focussing;
	Vector2 focusPoint;
	float cursorRotationOffset = -30;

	float forceMoveSpeed = DEFAULT_MOVE_SPEED;

	public Collider2D blockedZone;

	public static Cursor instance;
	void Start () {
		SetCursorType(CursorType.Default);
		UnityEngine.Cursor.visible = false;
		instance = this;
	}
	
	void Update () {
		if (PauseMenu.paused) {
			return;
		}

		if (Input.GetMouseButtonDown(0)) Click ();

		if(focussing){
			// Turns the cursor's up axis toward the focus point, then adds cursorRotationOffset,
			// -30 degrees, to the z angle.
			transform.rotation = Quaternion.FromToRotation(transform.up, focusPoint - (Vector2)transform.position) * transform.rotation;
			transform.rotation = Quaternion.Euler (0f, 0f, transform.rotation.eulerAngles.z + cursorRotationOffset);
		}


		Vector2 mousePos = (Vector2) Camera.main.ScreenToWorldPoint (Input.mousePosition);
		if(movingToPosition){
			// While forced, 20% of the velocity is the gap to the target times forceMoveSpeed and
			// 80% is the mouse motion; at the default 1.4, a target 1 unit away pulls at 0.28
			// units per second.
			Vector2 targPos = (intendedPosition - (Vector2)transform.position) * forceMoveSpeed;
			Vector2 delta = mousePos - oldMousePos;
			transform.position = (Vector2)transform.position + (targPos * 0.2f + delta * 0.8f) * Time.deltaTime;
			oldMousePos = mousePos;
		}else{
			if(blockedZone != null){
				// While the mouse is inside the blocked zone's bounds, the cursor stays where it
				// last was.
				if(!blockedZone.bounds.Contains(mousePos)){
					transform.position = mousePos;
				}
			}else{
				transform.position = mousePos;
			}
		}
	}

	public void ChangeColor (Color c){
		currentCursor.GetComponent<SpriteRenderer>().color = c;
	}

	public void ResetColor (){
		if (currentCursor != null) {
			currentCursor.GetComponent<SpriteRenderer >().color = Color.white;
		}
	}

	public void SetFocusPoint (Vector2 point){
		focussing = true;
		focusPoint = point;
	}

	public void ClearFocusPoint (){
		transform.rotation = Quaternion.Euler (0f,0f,0f);
		focussing = false;
	}



	public void SetCursorType (CursorType type){
		StopAllCoroutines();

		// Re-enables the old cursor's sprite first, because StopAllCoroutines may have cut off a
		// click animation after Hide.
		if (currentCursor) {
			currentCursor.GetComponent<SpriteRenderer>().enabled = true;
			if (currentCursor.GetComponent<RedBlueEffect>()) currentCursor.GetComponent<RedBlueEffect>().Show();
		}

		switch (type) {
			case CursorType.Default:
				// When the current cursor is already this object, it is switched off here and back
				// on at the end.
				if(currentCursor != null) currentCursor.SetActive(false);
				GetComponent<SpriteRenderer>().enabled = true;
				if(GetComponent<RedBlueEffect>()) GetComponent<RedBlueEffect>().Show();
				currentCursor = gameObject;
				break;
			case CursorType.Targeting:
				GetComponent<SpriteRenderer>().enabled = false;
				if(GetComponent<RedBlueEffect>()) GetComponent<RedBlueEffect>().Hide();
				currentCursor = targetingCursor;
				break;
		}
		currentCursor.SetActive(true);
	}

	public void Click () {
		UnityEngine.Cursor.visible = false;
		StopAllCoroutines();
		StartCoroutine(ClickAnim());
	} 

	IEnumerator ClickAnim () {
		Hide();
		yield return new WaitForSeconds(.05f);
		Show();
	}

	public void Hide () {
		SpriteRenderer rend = currentCursor.GetComponent<SpriteRenderer>();
		RedBlueEffect redBlue =  currentCursor.GetComponent<RedBlueEffect>();
		rend.enabled = false;
		if (redBlue)
			redBlue.Hide();
	}

	public void Show () {
		SpriteRenderer rend = currentCursor.GetComponent<SpriteRenderer>();
		RedBlueEffect redBlue =  currentCursor.GetComponent<RedBlueEffect>();
		if (rend)
			rend.enabled = true;
		if (redBlue)
			redBlue.Show();
	}

	public void ForceToPosition(Vector2 pos, float moveSpeed = DEFAULT_MOVE_SPEED){
		movingToPosition = true;
		intendedPosition = pos;
		forceMoveSpeed = moveSpeed;
	}

	public void StopForcing(){
		movingToPosition = false;
	}
}
