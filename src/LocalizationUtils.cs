using UnityEngine;

public class LocalizationUtils
{
	public static void AdjustCharacterSize(TextMesh textMesh, string originalText, string localizedText, float sizeAdjust)
	{
		// Shrinks by length ratio but never enlarges: 10 original and 15 localized characters with
		// 0.94 give 10/15*0.94 ≈ 0.63.
		textMesh.characterSize = Mathf.Min(1.0f, (float)originalText.Length / (float)localizedText.Length * sizeAdjust);
	}

	public static string WrapText(string original, string localized)
	{
		// At most one break is inserted, so a very long translation can still be wider than the
		// original.
		if(GetLongestLineLength(localized) > GetLongestLineLength(original))
		{
			if(localized.Contains(" ") || localized.Contains("\n"))
			{
				// The break goes into the first line that overflows, counted from that line's start.
				int maxLength = GetLongestLineLength(original);
				string longLine = System.Array.Find(localized.Split('\n'), line => line.Length > maxLength);
				int breakIndex = localized.IndexOf(longLine) + GetOverflowBreakIndex(longLine, maxLength);
				return localized.Insert(breakIndex,"\n");
			}
		}
		return localized;
	}

	private static int GetLongestLineLength(string text)
	{
		string[] lines = text.Split("\n"[0]);
		int maxLength = 0;
		for(int i = 0; i < lines.Length; i++)
		{
			if(lines[i].Length > maxLength)
			{
				maxLength = lines[i].Length;
			}
		}
		return maxLength;
	}

	/// <summary>
	/// Returns the index where the newline is inserted. Without spaces the text is cut hard at
	/// maxLength.
	/// </summary>
	private static int GetOverflowBreakIndex(string text, int maxLength)
	{
		// Simple case where text goes over and there are no spaces
		if(!text.Contains(" "))
		{
			return maxLength;
		}

		// Get strings up and over the minimum length that we have to cut off at
		string cutOffText = text.Substring(0,maxLength);
		string overIndexText = text.Substring(maxLength);

		// If we're right at a space then just break there
		if(!string.IsNullOrEmpty(cutOffText) && cutOffText[cutOffText.Length - 1] == " "[0])
		{
			return maxLength;
		}

		// Three cases : inner word, breaking prioritizing start of word, breaking prioritizing end of word
		int overIndex = int.MaxValue;
		if(overIndexText.Contains(" "))
		{
			int nextSpaceIndex = overIndexText.IndexOf(" ");
			overIndex = maxLength + nextSpaceIndex;
		}

		int goodBreakIndex = int.MaxValue;
		if(cutOffText.Contains(" "))
		{
			goodBreakIndex = cutOffText.LastIndexOf(" ");
		}

		// If breaking at the end causes this text to be closer to center, break at the space that is located at the end of text
		// passed in
		int midpoint = text.Length / 2;
		// Example "abcd efgh ij", maxLength 6: spaces at 4 and 9, midpoint 6, so 4 wins. Ties go
		// to the earlier space.
		if(Mathf.Abs(midpoint - overIndex) < Mathf.Abs(midpoint - goodBreakIndex))
		{
			return overIndex;
		}

		return goodBreakIndex;
	}
}
