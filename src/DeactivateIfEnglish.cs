/*
 * In Awake, deactivates its GameObject when Localization's current language is English.
 */
using UnityEngine;

public class DeactivateIfEnglish : MonoBehaviour 
{
	private void Awake()
	{
		if(Localization.CurrentLanguage == Localization.Language.English)
		{
			gameObject.SetActive(false);
		}
	}
}
