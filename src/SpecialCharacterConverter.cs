/*
 * Folds accented and special letters to plain letters so that typed input can be matched against
 * keywords. Localization.CheckLocalizedInputMatch compares the input against the folded keyword as
 * well as the unfolded one. Upper-case and lower-case forms are listed as separate entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecialCharacterConverter : MonoBehaviour {
    /// <summary>
    /// Each key is one character. No value contains a key other than i, which maps to itself, so
    /// the order in which entries are applied does not change the result.
    /// </summary>
    private static Dictionary<string, string> characterConversions = new Dictionary<string, string>() { 
	    { "À", "A" },
	    { "Á", "A" },
	    { "Â", "A" },
	    { "Ã", "A" },
	    { "Ä", "A" },
	    { "Å", "A" },
	    { "Æ", "A" },
	    { "Ç", "C" },
	    { "È", "E" },
	    { "É", "E" },
	    { "Ê", "E" },
	    { "Ë", "E" },
	    { "Ì", "I" },
	    { "Í", "I" },
	    { "Î", "I" },
	    { "Ï", "I" },
	    { "Ð", "D" },
	    { "Ñ", "N" },
	    { "Ò", "O" },
	    { "Ó", "O" },
	    { "Ô", "O" },
	    { "Õ", "O" },
	    { "Ö", "O" },
	    { "Ù", "U" },
	    { "Ú", "U" },
	    { "Û", "U" },
	    { "Ü", "U" },
	    { "Ý", "Y" },
	    { "Þ", "p" },
	    { "ß", "B" },
	    { "à", "a" },
	    { "á", "a" },
	    { "â", "a" },
	    { "ã", "a" },
	    { "ä", "a" },
	    { "å", "a" },
	    { "æ", "a" },
	    { "ç", "c" },
	    { "è", "e" },
	    { "é", "e" },
	    { "ê", "e" },
	    { "ë", "e" },
	    { "ğ", "g" },
	    { "ì", "i" },
	    { "í", "i" },
	    { "î", "i" },
	    { "ï", "i" },
	    { "ı", "i" },
	    { "i", "i" },
	    { "ð", "o" },
	    { "ñ", "n" },
	    { "ò", "o" },
	    { "ó", "o" },
	    { "ô", "o" },
	    { "õ", "o" },
	    { "ö", "o" },
	    { "ş", "s" },
	    { "ù", "u" },
	    { "ú", "u" },
	    { "û", "u" },
	    { "ü", "u" },
	    { "ý", "y" },
	    { "þ", "p" },
	    { "ÿ", "y" }
	    
	};

	/// <summary>
	/// Example: "canção" passes through the ç entry and the ã entry and comes out as "cancao".
	/// Characters with no entry are left as they are.
	/// </summary>
	public static string ReplaceSpecialCharacters(string text)
	{
		string replaced = text;

		// Each entry is a full String.Replace pass over the text, so the work grows with table
		// size times text length.
		foreach(KeyValuePair<string,string> conversion in characterConversions)
		{
			replaced = replaced.Replace(conversion.Key,conversion.Value);
		}

		return replaced;
	}
}
