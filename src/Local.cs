using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Labels from Data/localization.csv (first row: KEY and the language names CustomLocalization
/// sets) in the language of Localization.language. A missing language or entry falls back to
/// English, a missing key to the key itself.
/// </summary>
public static class Local
{
	static string[] languages;

	static Dictionary<string, string[]> table;

	public static string Localize(string key)
	{
		if (table == null)
			Load();
		string[] row;
		if (!table.TryGetValue(key, out row))
			return key;
		int column = Array.IndexOf(languages, Localization.language);
		if (column < 1 || column >= row.Length || row[column] == string.Empty)
			column = 1;
		return row[column];
	}

	static void Load()
	{
		table = new Dictionary<string, string[]>();
		string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Data", "localization.csv"));
		// Names are not trimmed: "Vietnamese " keeps its trailing space.
		languages = lines[0].Split(',');
		for (int i = 1; i < lines.Length; i++)
		{
			string[] row = lines[i].Split(',');
			table[row[0]] = row;
		}
	}
}
