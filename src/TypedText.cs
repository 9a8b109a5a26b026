/*
 * Types a localized, wrapped message into a TextMesh one character at a time, playing a pitched
 * sound for each non-space character; typing stays true while this runs, and Clear cancels it.
 */
using System;
using System.Collections;
using UnityEngine;

public class TypedText : MonoBehaviour {
	public float speed = .1f;

	public bool typing;

	string message;
	TextMesh text;

	public bool unscaledTime = false;

	void Awake () {
		text = GetComponent<TextMesh>();
	}


	/// <summary>
	/// The coroutine starts only when the text object is active in the hierarchy; otherwise the
	/// message is stored but nothing is shown.
	/// </summary>
	public void TypeMessage (string message, string SFXName) {
		//Check for localization / Custom text
		string localizedText = Localization.LocalizeText(message, false);
		
		//Wrap
		this.message = LocalizationUtils.WrapText(message, localizedText);

		//Type
		if(text.gameObject.activeInHierarchy)
		StartCoroutine(Type (SFXName));
	}

	public void Clear () {
		StopAllCoroutines();

		typing = false;
		text.text = string.Empty;
		message = string.Empty;

		if (GetComponent<RedBlueEffect>()) GetComponent<RedBlueEffect>().UpdateEffect();
	}
	
	
	IEnumerator Type (string SFXName) {
		typing = true;

		text.text = string.Empty;
		int index = 0;

		while (text.text != message) {
			if(message.Length > index){
				if (message[index] != ' ') {
					// Pitch is a whole percent from 0.95 to 1.04, because the integer Random.Range
					// excludes 105.
					AudioController.Instance.PlaySoundWithPitch(SFXName, UnityEngine.Random.Range(95, 105) * .01f, 0.85f);
				}
				
				text.text += message[index];
				if (GetComponent<RedBlueEffect>()) GetComponent<RedBlueEffect>().UpdateEffect();
				index ++;
			}
			// While the skip command reads pressed, there is no wait, so the rest of the message
			// can appear within one frame; unscaledTime counts real time, so typing goes on when
			// timeScale is 0.
			if (!PIDebug.SkipCommandPressed()) {
				if (unscaledTime) {
					float waitTimer = 0f;
					while (waitTimer < speed) {
						waitTimer += Time.unscaledDeltaTime;
						yield return new WaitForEndOfFrame ();
					}
				} else
					yield return new WaitForSeconds (speed);
			}
		}
		typing = false;
	}
}
