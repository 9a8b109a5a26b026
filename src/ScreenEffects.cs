/*
 * Singleton of full-screen effects: flashes, time slow-downs, camera shakes and flips, glitch and
 * obscure overlays, a melt and a blur. Most effects run as coroutines on this object that apply a
 * change, wait, then restore it, so they stop early if this object is deactivated. Camera and
 * glitch objects are found by name on every call.
 */
using UnityEngine;
using System.Collections;
using DesignTools;
using UnityStandardAssets.ImageEffects;

public class ScreenEffects : MonoBehaviour 
{
	public static ScreenEffects instance;
	
	public Light screenLight;
	
	[SerializeField] private ScreenMeltEffect screenMelt;
	[SerializeField] private ScreenObscureEffect screenObscure;
	
	private SpriteRenderer staticRenderer;
	private Color originalStaticColor;
	
	private bool screenIsShaking;
	
	void Awake()
	{
		instance = this;

		staticRenderer = GetComponent<SpriteRenderer>();
		
		originalStaticColor = staticRenderer.color;
	}
	
	/// <summary>
	/// Dispatches a scripted effect type; start is read only for ScreenShake, and length only for
	/// the timed cases.
	/// </summary>
	public void DoEffect(ScreenEffectType type, bool start, float length)
	{
		switch (type)
		{
			case ScreenEffectType.QuickFlash:
				instance.QuickFlash();
				break;
			case ScreenEffectType.TimeStop:
				instance.TimeStop();
				break;
			case ScreenEffectType.StaticFlash:
				instance.Flash();
				break;
			case ScreenEffectType.CamShake:
				instance.ScreenShake(length);
				break;
			case ScreenEffectType.ScreenFlip:
				instance.ScreenFlip(length);
				break;
			case ScreenEffectType.ScreenShake:
				if (start) instance.StartScreenShake();
				else instance.EndScreenShake();
				break;
			case ScreenEffectType.Glitch:
				instance.Glitch(length);
				break;
			case ScreenEffectType.ScreenMelt:
				instance.ScreenMelt();
				break;
		}
	}
	
	public void SetLightPos(float yPos)
	{
		// Light height follows yPos at a tenth of its rate from a base of 2, so yPos 10 puts it at
		// y 3.
		screenLight.transform.position = new Vector3(0, 2 + (yPos * 0.1f), screenLight.transform.position.z);
	}
	
	public void QuickFlash()
	{
		StartCoroutine(QuickFlashScreen());
	}
	
	private IEnumerator QuickFlashScreen()
	{
		staticRenderer.color = Color.white;
		screenLight.range = 55;
		// WaitForSeconds counts scaled time, so at 0.05 scale the 0.0025 s wait lasts about 0.05 s
		// of real time.
		Time.timeScale = 0.05f;
		
		yield return new WaitForSeconds(0.0025f);
		
		staticRenderer.color = originalStaticColor;
		screenLight.range = 35;
		// Time scale is set back to 1, not to whatever it was before.
		Time.timeScale = 1;
	}
	
	public void TimeStop()
	{
		StartCoroutine(DoTimeStop());
	}
	
	private IEnumerator DoTimeStop()
	{
		Time.timeScale = 0.05f;
		yield return new WaitForSeconds(0.0025f);
		Time.timeScale = 1;
	}
	
	public void Flash()
	{
		GetComponent<Animator>().SetTrigger("flash");
		AudioController.Instance.PlaySound("negate1");
		StartCoroutine(FlashScreen());
	}
	
	private IEnumerator FlashScreen()
	{
		screenLight.range = 45;
		yield return new WaitForSeconds(0.1f);
		screenLight.range = 35;
	}
	
	public void CamShake(float seconds)
	{
		StartCoroutine(ShakeThenStop(seconds));
	}
	
	private IEnumerator ShakeThenStop(float seconds)
	{
		GameObject.Find("Main Camera").GetComponent<Animation>().Play();
		yield return new WaitForSeconds(seconds);
		GameObject.Find("Main Camera").GetComponent<Animation>().Stop();
	}
	
	public void ScreenFlip(float seconds)
	{
		StartCoroutine(ScreenFlipThenStop(seconds));
	}
	
	private IEnumerator ScreenFlipThenStop(float seconds)
	{
		Transform camTransform = GameObject.Find("ScreenCamera").transform;
		Vector3 camRot = camTransform.eulerAngles;
		float originalZRot = camRot.z;
		
		// Adds 180 degrees of roll, turning the view upside down until the wait ends.
		camTransform.localRotation = Quaternion.Euler(camRot.x, camRot.y, camRot.z + 180);
		
		yield return new WaitForSeconds(seconds);
		
		camTransform.localRotation = Quaternion.Euler(camRot.x, camRot.y, originalZRot);
	}
	
	public void StartScreenShake()
	{
		screenIsShaking = true;
		GameObject.Find("ScreenCamera").GetComponent<Animation>().Play();
	}
	
	public void EndScreenShake()
	{
		screenIsShaking = false;
		GameObject.Find("ScreenCamera").GetComponent<Animation>().Stop();
		// Stopping the animation leaves the camera where it was, so it is put back at (0, 0, -10).
		GameObject.Find("ScreenCamera").transform.position = new Vector3(0, 0, -10);
	}
	
	public void SetJitterMagnitude(float magnitude)
	{
		// Forwards to the CameraJitter on ScreenCamera; its SetMagnitude scales speed, range and
		// waits together.
		GameObject.Find("ScreenCamera").GetComponent<CameraJitter>().SetMagnitude(magnitude);
	}
	
	public void ResetJitterMagnitude()
	{
		GameObject.Find("ScreenCamera").GetComponent<CameraJitter>().ResetParams();
	}
	
	public void ScreenShake(float seconds)
	{
		// A shake already running, or an inactive object that cannot start coroutines, makes this
		// call do nothing.
		if (!screenIsShaking && gameObject.activeInHierarchy) StartCoroutine(ScreenShakeThenStop(seconds));
	}
	
	private IEnumerator ScreenShakeThenStop(float seconds)
	{
		StartScreenShake();
		yield return new WaitForSeconds(seconds);
		EndScreenShake();
	}
	
	public void StartGlitch()
	{
		GameObject.Find("glitch").GetComponent<Animation>().Play();
	}
	
	public void EndGlitch()
	{
		GameObject.Find("glitch").GetComponent<Animation>().Stop();
		GameObject.Find("glitch").GetComponent<SpriteRenderer>().enabled = false;
	}
	
	public void Glitch(float seconds, bool playSound = true)
	{
        if (playSound) AudioController.Instance.PlaySound("glitch");
        StartCoroutine(GlitchThenStop(seconds));
	}
	
	private IEnumerator GlitchThenStop(float seconds)
	{
		StartGlitch();
		yield return new WaitForSeconds(seconds);
		EndGlitch();
	}
	
	public void ScreenMelt(float speed = 1)
	{
		// The melt coroutine never ends on its own, so it runs for as long as this object stays
		// active.
		StartCoroutine(screenMelt.DoEffect(speed));
	}
	
	public void ScreenObscure(float seconds)
	{
		StartCoroutine(DoScreenObscure(seconds));
	}
	
	private IEnumerator DoScreenObscure(float seconds)
	{
		StartScreenObscure();
		yield return new WaitForSeconds(seconds);
		EndScreenObscure();
	}
	
	public void StartScreenObscure()
	{
		screenObscure.StartEffect();
	}
	
	public void EndScreenObscure()
	{
		screenObscure.StopEffect();
	}
	
	public void BlurOut(float blurSpeed)
	{
		GameObject cam = GameObject.Find("Main Camera");
		// Each call adds another blur component to the camera; none is removed here.
		BlurOptimized blur = cam.AddComponent<BlurOptimized>();
		blur.downsample = 0;
		blur.blurIterations = 1;
		blur.blurSize = 0;
		blur.enabled = true;
		blur.blurShader = Resources.Load<Shader>("Shaders/MobileBlur");
		
		StartCoroutine(LerpBlur(blur, blurSpeed));
	}
	
	private IEnumerator LerpBlur(BlurOptimized blur, float blurSpeed)
	{
		// Grows the blur size by blurSpeed per second until it reaches 10; at speed 5 that takes 2
		// seconds.
		while (blur.blurSize < 10)
		{
			blur.blurSize += Time.deltaTime * blurSpeed;
			yield return new WaitForEndOfFrame();
		}
	}
}
