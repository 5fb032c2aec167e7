using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Localized text from the table in Resources/Localization: one row per key, one tab-separated column per
/// language, and a header row naming the languages. A language missing from the table, or a cell left
/// empty, falls back to English; a missing key gives the key itself.
/// </summary>
public static class Localization
{
    public static string language = "English";

    private static string[] _languages;
    private static Dictionary<string, string[]> _table;

    public static string GetDeviceLocale()
    {
        return Application.systemLanguage.ToString();
    }

    public static string Get(string key)
    {
        if (_table == null)
            LoadTable();

        string[] row;
        if (key == null || !_table.TryGetValue(key, out row))
            return key;

        int column = Array.IndexOf(_languages, language);
        if (column < 1 || column >= row.Length || row[column].Length == 0)
            column = Array.IndexOf(_languages, "English");
        return row[column];
    }

    private static void LoadTable()
    {
        string[] lines = Resources.Load<TextAsset>("Localization").text.Split('\n');
        _languages = lines[0].TrimEnd('\r').Split('\t');
        _table = new Dictionary<string, string[]>();
        for (int i = 1; i < lines.Length; i++)
        {
            string[] row = lines[i].TrimEnd('\r').Split('\t');
            if (row[0].Length > 0)
                _table[row[0]] = row;
        }
    }
}
