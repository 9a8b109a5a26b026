using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Reads a CSV text asset. Fields split at commas outside quotes, so a quoted field may hold
/// commas and newlines; each field goes through Csv.Unescape.
/// </summary>
public class CsvReader : IDisposable
{
	private string text;

	public CsvReader(TextAsset asset)
	{
		text = asset.text;
	}

	/// <summary>
	/// The rows after the header line; blank lines are skipped.
	/// </summary>
	public IEnumerable<string[]> RowEnumerator
	{
		get
		{
			List<string> fields = new List<string>();
			StringBuilder cell = new StringBuilder();
			bool quoted = false, header = true;
			// One step past the end closes a last line that has no newline.
			for (int i = 0; i <= text.Length; i++)
			{
				char c = i < text.Length ? text[i] : '\n';
				if (c == '"') quoted = !quoted;
				else if (!quoted && c == '\r') continue;
				else if (!quoted && (c == ',' || c == '\n'))
				{
					fields.Add(Csv.Unescape(cell.ToString()));
					cell.Length = 0;
					if (c == ',') continue;
					if (!header && (fields.Count > 1 || fields[0].Length > 0)) yield return fields.ToArray();
					header = false;
					fields.Clear();
					continue;
				}
				cell.Append(c);
			}
		}
	}

	public void Dispose()
	{
	}
}
