/*
 * Checks how the language is picked at launch, how LocalizeText and LocalizeUI rewrite texts under
 * their options, accent-blind keyword matching, hiding objects by language, and the CSV reader
 * behind the translation table. Launch empties the cached translation list by reflection before
 * calling Initialize, so each case starts like a first run. Shown builds an inactive TextMesh,
 * sets at most one option, then activates it and returns the resulting text.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using L = Localization.Language;

public class LocalizationTests : World
{
	/// <summary>A fresh launch: the table is read again and the language chosen on this first Initialize.</summary>
	static void Launch()
	{
		((IList)typeof(Localization).GetField("translations", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		Localization.Initialize();
	}

	static string Shown(string text, string option = null)
	{
		GameObject go = Scenes.Make("Text", null, 0f, 0f, false);
		TextMesh mesh = go.AddComponent<TextMesh>();
		mesh.text = text;
		LocalizeText localize = go.AddComponent<LocalizeText>();
		// The option is a boolean member name set to true before the component wakes.
		if (option != null) Scenes.Set(localize, option, true);
		go.SetActive(true);
		// With adjustCharacterSize, the character size is appended with two decimals in invariant
		// culture, e.g. "BACK 1.00".
		return mesh.text + (option == "adjustCharacterSize" ? " " + mesh.characterSize.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) : "");
	}

	/// <summary>
	/// The stored French preference wins only when a savedScene exists. Otherwise the system
	/// language is used, and Japanese yields the English text.
	/// </summary>
	[Theory]
	[InlineData(true, SystemLanguage.German, "NOUVELLE PARTIE")]
	[InlineData(false, SystemLanguage.German, "NEUES SPIEL")]
	[InlineData(false, SystemLanguage.Japanese, "NEW GAME")]
	public void ASavedLanguageElseTheSystemLanguageLocalizesTexts(bool saved, SystemLanguage system, string expected)
	{
		if (saved) PlayerPrefs.SetString("savedScene", "game_PART2");
		PlayerPrefs.SetInt(PauseMenu.LANGUAGE_PREFSID, (int)L.French);
		Application.systemLanguage = system;
		Launch();
		Assert.Equal(expected, Shown("NEW GAME"));
	}

	/// <summary>
	/// French applies every option, such as forced caps, a 0.63 character size and a wrapped line,
	/// and keeps untranslated text unchanged and hides English-only text. English keeps texts as
	/// written even with forceAllCaps; both languages give the prefixed UI text in capitals.
	/// </summary>
	[Theory]
	[InlineData(L.French, "NOUVELLE PARTIE", "RETOUR 0.63", "ÂMES\n PERDUES", "Tu dois m'aider, ", "Hello world", "", "> CONTINUER")]
	[InlineData(L.English, "New game", "BACK 1.00", "SOULS LOST", "You must help me", "Hello world", "only english", "> CONTINUE")]
	public void OptionsShapeTheTranslationAndEnglishStaysAsWritten(L language, params string[] expected)
	{
		Localization.CurrentLanguage = language;
		Text ui = Scenes.Make("UI", null, 0f, 0f, false).AddComponent<Text>();
		ui.text = "continue";
		Scenes.Set(ui.gameObject.AddComponent<LocalizeUI>(), "prefix", "> ");
		ui.gameObject.SetActive(true);

		Assert.Equal(expected, new[] {
			Shown("New game", "forceAllCaps"), Shown("BACK", "adjustCharacterSize"), Shown("SOULS LOST", "wrapOverflowingText"),
			Shown("You must help me"), Shown("Hello world"), Shown("only english", "hideTextIfNotEnglish"), ui.text });
		TextMesh blankCodeLine = Scenes.Make("Code").AddComponent<TextMesh>();
		// A code line with empty text keeps character size 1.
		blankCodeLine.gameObject.AddComponent<LocalizeText>().ConfigureForCodeLine();
		Assert.Equal(1f, blankCodeLine.characterSize);
	}

	/// <summary>
	/// French matches the accented word with any casing or accents, but not the English word;
	/// English matches regardless of case.
	/// </summary>
	[Theory]
	[InlineData(L.French, "Mon PÈRE est là", true)]
	[InlineData(L.French, "mon pere", true)]
	[InlineData(L.French, "my father", false)]
	[InlineData(L.English, "my Father", true)]
	public void TypedKeywordMatchesWithOrWithoutAccents(L language, string typed, bool match)
	{
		Localization.CurrentLanguage = language;
		Assert.Equal(match, Localization.CheckLocalizedInputMatch(typed, "Father"));
	}

	[Theory]
	[InlineData(L.English, false, true)]
	[InlineData(L.Polish, true, false)]
	public void ObjectsHideByLanguage(L language, bool ifEnglishShown, bool ifNotEnglishShown)
	{
		Localization.CurrentLanguage = language;
		GameObject a = Scenes.Make("A", null, 0f, 0f, false), b = Scenes.Make("B", null, 0f, 0f, false);
		a.AddComponent<DeactivateIfEnglish>();
		b.AddComponent<DeactivateIfNotEnglish>();
		a.SetActive(true);
		b.SetActive(true);
		Assert.Equal(new[] { ifEnglishShown, ifNotEnglishShown }, new[] { a.activeSelf, b.activeSelf });
	}

	[Fact]
	public void CsvFieldsAndColumnsInLanguageOrder()
	{
		// Has a quoted field with a comma, doubled quotes and a newline, mixed \r\n and \n line
		// ends, and a blank line. The header row is not returned and the blank line is skipped.
		string csv = "Key,English\r\nA,\"x, \"\"y\"\"\nz\",w\n\nB,v";
		string[][] rows = new CsvReader(new TextAsset(csv)).RowEnumerator.ToArray();
		Assert.Equal(new[] { "A", "x, \"y\"\nz", "w" }, rows[0]);
		Assert.Equal(new[] { "B", "v" }, rows[1]);
		Assert.Equal(2, rows.Length);

		// Ordered so that Language values 0 to 10 each pick their own column.
		string[] back = { "BACK", "VOLTAR", "RETOUR", "VOLVER", "INDIETRO", "TILBAGE", "ZURÜCK", "GERİ", "WSTECZ", "TERUG", "НАЗАД" };
		for (int i = 0; i < back.Length; i++)
		{
			Localization.CurrentLanguage = (L)i;
			Assert.Equal(back[i], Localization.LocalizeText("BACK"));
		}
	}
}
