using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Uses the mesh's current text as the English lookup key.
/// </summary>
[RequireComponent (typeof (TextMesh))]
public class LocalizeText : MonoBehaviour 
{
	/// <summary>
	/// Multiplies the length ratio in AdjustCharacterSize.
	/// </summary>
	private const float CHARACTERSIZE_ADJUST_FACTOR = 0.94f;

	// Whether to force all caps.
	[SerializeField] private bool forceAllCaps			= false;

	// Adjust the character size to accommodate longer text strings
	[SerializeField] private bool adjustCharacterSize	= false;

	// Hides the text whenever the language isn't English.
	[SerializeField] private bool hideTextIfNotEnglish	= false;

	// Wraps overflowing text
	[SerializeField] private bool wrapOverflowingText	= false;

	// Ignores any text included in this list, simply replacing it with an empty string.
	[SerializeField] private List<string> ignoreText	= null;

	string originalText = null;
	string localizedText = null;
	
	private void Awake()
	{
		Localization.Initialize();
		LocalizeTextMesh();
	}

	/// <summary>
	/// Also leaves adjustCharacterSize on for later UpdateLocalization calls.
	/// </summary>
	public void ConfigureForCodeLine()
	{
		adjustCharacterSize = true;
		if(localizedText != null)
			LocalizationUtils.AdjustCharacterSize(GetComponent<TextMesh>(), originalText, localizedText, CHARACTERSIZE_ADJUST_FACTOR);
		
		if(GetComponent<RedBlueEffect>())
			GetComponent<RedBlueEffect>().scaleEffect = true;
	}

	public void UpdateLocalization()
	{
		LocalizeTextMesh();
	}

	private void LocalizeTextMesh()
	{
		// In English the mesh is left as is, including caps and ignored strings.
		if(Localization.CurrentLanguage != Localization.Language.English)
		{
			// Blanking first makes originalText empty, so the mesh stays blank.
			if(hideTextIfNotEnglish)
			{
				// Set to empty string
				GetComponent<TextMesh>().text = string.Empty;
			}

			// The mesh must hold English text here; calling again after localizing would look up
			// the translation itself.
			originalText = GetComponent<TextMesh>().text;
			if(ignoreText != null)
			{
				foreach(string ignoredString in ignoreText)
				{
					// Ignored strings are removed from both the lookup key and the displayed text.
					originalText = originalText.Replace(ignoredString, string.Empty);
				}
			}			
			
			if(!string.IsNullOrEmpty(originalText))
			{
				localizedText = Localization.LocalizeText(originalText);
				
				if(forceAllCaps)
				{
					// Caps are applied after lookup and before resizing and wrapping.
					localizedText = localizedText.ToUpper();
				}
				
				if(adjustCharacterSize)
				{
					// Lengths are compared before wrapping, so the inserted newline is not
					// counted.
					LocalizationUtils.AdjustCharacterSize(GetComponent<TextMesh>(), originalText, localizedText, CHARACTERSIZE_ADJUST_FACTOR);
				}
				
				if(wrapOverflowingText)
				{
					localizedText = LocalizationUtils.WrapText(originalText, localizedText);
				}

				GetComponent<TextMesh>().text = localizedText;
			}
		}
	}
}
