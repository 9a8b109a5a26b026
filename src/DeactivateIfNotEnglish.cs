/*
 * In Awake, deactivates its GameObject when Localization's current language is anything but
 * English.
 */
using UnityEngine;

public class DeactivateIfNotEnglish : MonoBehaviour 
{
	private void Awake()
	{
		if(Localization.CurrentLanguage != Localization.Language.English)
		{
			gameObject.SetActive(false);
		}
	}
}
