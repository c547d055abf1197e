using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Holds the words of Localization/Localization.csv (a Key column, then one column per language
/// code). The first use reads the file, so it is ready before any Language.OnEnable asks.
/// </summary>
public class LocalizationManager
{
    static LocalizationManager _instance;
    public static LocalizationManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LocalizationManager();
            }
            return _instance;
        }
    }

    // language code -> key -> word
    Dictionary<string, Dictionary<string, string>> words = new Dictionary<string, Dictionary<string, string>>();

    LocalizationManager()
    {
        string path = Application.dataPath + "/Localization/Localization.csv";
        if (!File.Exists(path))
        {
            Debug.LogError("Localization file missing: " + path);
            return;
        }
        // No field holds a comma, so a line splits on every comma.
        string[] lines = File.ReadAllLines(path);
        string[] codes = lines[0].Split(',');
        for (int c = 1; c < codes.Length; c++)
        {
            words[codes[c]] = new Dictionary<string, string>();
        }
        for (int i = 1; i < lines.Length; i++)
        {
            string[] row = lines[i].Split(',');
            for (int c = 1; c < codes.Length && c < row.Length; c++)
            {
                words[codes[c]][row[0]] = row[c];
            }
        }
    }

    /// <summary>
    /// Saves Lang under "SLanguageL". A code the file has no column for (an empty one before any
    /// choice) is ignored, so the saved language stays.
    /// </summary>
    public void SetLang(string Lang)
    {
        if (Lang == null || !words.ContainsKey(Lang))
        {
            return;
        }
        PlayerPrefs.SetString("SLanguageL", Lang);
    }

    /// <summary>
    /// A language or key the file lacks gives the key back.
    /// </summary>
    public string GetWord(string Lang, string key)
    {
        string word;
        if (Lang != null && key != null && words.ContainsKey(Lang) && words[Lang].TryGetValue(key, out word))
        {
            return word;
        }
        return key;
    }
}
