/*
 * In Awake, replaces a UI Text's content with its translation for the current language, converted
 * to upper case, with the prefix added in front untranslated.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Text))]
public class LocalizeUI : MonoBehaviour 
{
	[SerializeField] private string prefix = string.Empty;

	private void Awake()
	{
		Localization.Initialize();
		this.LocalizeText();
	}

	private void LocalizeText()
	{
		GetComponent<Text>().text = prefix + Localization.LocalizeText(GetComponent<Text>().text).ToUpper();
	}
}
