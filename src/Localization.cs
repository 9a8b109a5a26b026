using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static store of spreadsheet rows, loaded on first use and then kept for the process.
/// </summary>
public class Localization 
{
	private const string LOCALIZATION_DATA_PATH = "Data/localization";

	public enum Language
	{
		English,
		Portuguese,
		French,
		Spanish,
		Italian,
		Danish,
		German,
		Turkish,
		Polish,
		Dutch,
		Russian,
		NUM_LANGUAGES
	}
	private static Language currentLanguage					= Language.English;
	private static List<TranslatedText> translations		= new List<TranslatedText>();

	// Public accessors

	public static Language CurrentLanguage
	{
		get { return currentLanguage; }
		set { currentLanguage = value; }
	}

	/*
	 * Initialize
	 * 
	 * Parses localization file and loads from PlayerPrefs, should be done on first frame.
	 */
	public static void Initialize()
	{
		// Loaded means at least one row exists, so an empty file is re-read on every call.
		if(!IsInitialized())
		{
			LoadLanguage();
			ParseLocalizationFile();
		}
	}

	/*
	 * CheckLocalizedInputMatch
	 * 
	 * Given an input string this function determines whether that string matches the English keyord in any language.
	 * 
	 * Used to match input to keywords in interrogation.
	 */
	public static bool CheckLocalizedInputMatch(string input, string englishKeyword)
	{
		// Input is only lowercased, so it matches if it contains either the accented keyword or
		// the plain-letter form, e.g. "café" or "cafe".
		string cleanInput = input.ToLower();
		// Exact lookup against the lowercased keyword, so only rows whose English cell is already
		// lowercase can match. In English the keyword comes back unchanged.
		string localizedKeyword = LocalizeText(englishKeyword.ToLower(),true);
		localizedKeyword = localizedKeyword.ToLower();
		string cleanKeyword = SpecialCharacterConverter.ReplaceSpecialCharacters(localizedKeyword);

		return (cleanInput.Contains(localizedKeyword) || cleanInput.Contains(cleanKeyword));
	}

	/*
	 * LocalizeText
	 * 
	 * Given the string of English text that was passed in hardcoded to the object, this method will find the matching
	 * string in the language chosen.
	 * 
	 * exactMatch will return the text only if it exactly matches English.
	 */
	public static string LocalizeText(string englishText, bool exactMatch = false)
	{
		if(!IsInitialized())
		{
			Initialize();
		}

		// In English, or for null or empty text, the input is returned without searching.
		if(InputTextIsValid(englishText))
		{
			TranslatedText translation;
			if(exactMatch)
			{
				// Find returns the first matching row; later rows with the same English text are
				// ignored.
				translation = translations.Find(
					delegate (TranslatedText x)
					{
					return LocalizationExactlyMatchesText(x, englishText);
					}
				);
			}
			else
			{
				translation = translations.Find(
					delegate (TranslatedText x)
					{
					return LocalizationMatchesText(x, englishText);
					}
				);
			}

			// An empty cell or one equal to English falls back to the text as passed in.
			if(translation != null && !TranslationIsEmptyOrTheSame(translation))
			{
				return CorrectLocalizedString(translation.translation[currentLanguage],englishText);
			}
		}
		return englishText;
	}
	

	/*
	 * LoadLanguage
	 * 
	 * Loads language from PlayerPrefs, if there is no language set loads language
	 * from phone.
	 */
	private static void LoadLanguage()
	{
		if(SaveManager.SaveDataExists())
		{
			// Stored as the enum index, so reordering Language changes which language a saved
			// value selects.
			CurrentLanguage = (Language)PlayerPrefs.GetInt(PauseMenu.LANGUAGE_PREFSID);
		}
		else
		{
			TryLoadSystemLanguage();
		}
	}

	/*
	 * TryLoadSystemLanguage
	 * 
	 * If the phone's system language is supported, sets the current language to that language.
	 */ 
	private static void TryLoadSystemLanguage()
	{
		// Matches by enum name against the system language name; names must be spelled
		// identically, and no match leaves English.
		for(int i = 0;i < (int)Language.NUM_LANGUAGES; i++)
		{
			if(((Language)i).ToString() == Application.systemLanguage.ToString())
			{
				CurrentLanguage = (Language)i;
			}
		}
	}

	private static bool IsInitialized()
	{
		return translations.Count > 0;
	}

	private static bool InputTextIsValid(string inputText)
	{
		return currentLanguage != Language.English && !string.IsNullOrEmpty(inputText);
	}

	private static bool TranslationIsEmptyOrTheSame(TranslatedText text)
	{
		string translation = text.translation[currentLanguage];
		// A cell identical to English counts as untranslated.
		return string.IsNullOrEmpty(translation) || text.translation[Language.English] == text.translation[currentLanguage];
	}

	private static bool LocalizationExactlyMatchesText(TranslatedText translation, string englishText)
	{
		return translation.translation[Language.English] == englishText;
	}

	private static bool LocalizationMatchesText(TranslatedText translation, string englishText)
	{
		string translationEnglish = translation.translation[Language.English];

		// Format both strings to ensure they match
		string translationEnglishFormatted = FormatString(translationEnglish);
		string inputFormatted = FormatString(englishText);

		return (translationEnglishFormatted == inputFormatted);
	}

	private static string CorrectLocalizedString(string localizedString,string originalString)
	{
		string corrected = localizedString;

		// Newlines don't need to appear if hardcoded text doesn't have one
		if(!originalString.Contains("\n"))
		{
			// Newlines are removed outright, not replaced with spaces.
			corrected = localizedString.Replace("\n",string.Empty);
		}

		return corrected;
	}

	/*
	 * FormatString
	 * 
	 * Format the string so that the matching algorithm will have an easier time. Makes lowercase
	 * and removes whitespace and newlines.
	 */
	private static string FormatString(string unformattedString)
	{
		// Only newlines and spaces are removed: "Hello\nWorld" and "hello world" both become
		// "helloworld".
		return unformattedString.Replace("\n",string.Empty).Replace(" ",string.Empty).ToLower();
	}

	/*
	 * ParseLocalizationFile
	 * 
	 * Parses the csv file and loads the contents into variables in the TranslatedText class.
	 * 
	 * CSV columns should be formatted as so:
	 * Key	English	Portuguese	French	Spanish	Italian	Danish	German	Turkish	Polish	Dutch	Russian
	 */
	private static void ParseLocalizationFile()
	{
		TextAsset localizationFile = Resources.Load<TextAsset>(LOCALIZATION_DATA_PATH);
		using (var reader = new CsvReader(localizationFile))
		{
			// Go through each line and attach localized text to TranslatedText container
			foreach (var row in reader.RowEnumerator) 
			{
				TranslatedText translation = new TranslatedText();

				// This should always be +1, the first column holds the key
				for(int i = 0; i < (int)Language.NUM_LANGUAGES; i++)
				{
					// Column i+1 must hold the language at enum index i, so a new language needs
					// both an enum entry and a column.
					translation.translation.Add((Language)i,row[i+1]);
				}
				
				translations.Add(translation);
			}
		}
	}

	private class TranslatedText
	{
		public Dictionary<Language,string> translation = new Dictionary<Language, string>();
	}
}
