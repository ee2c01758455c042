/*
 * Reads the key=value lines of the current language into a dictionary and answers lookups. Awake
 * registers the instance and loads the strings. Every Get first reloads if currentLanguage differs
 * from the language last loaded, so changing the field takes effect on the next lookup.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Looks up the shown strings of the current language in Resources/Lang/&lt;language&gt;.txt,
/// one "key=value" per line.
/// </summary>
public class LanguageManager : MonoBehaviour
{
    public static LanguageManager ins;
    public string currentLanguage = "english";

    Dictionary<string, string> strings = new Dictionary<string, string>();
    string loadedLanguage;

    void Awake()
    {
        ins = this;
        Load();
    }

    void Load()
    {
        strings.Clear();
        // This is recorded before the file check, so a missing file does not cause a reload on
        // every Get; lookups then return their fallback.
        loadedLanguage = currentLanguage;
        TextAsset file = Resources.Load<TextAsset>("Lang/" + currentLanguage);
        if (file == null)
        {
            Debug.LogError("No strings for language " + currentLanguage);
            return;
        }
        foreach (string line in file.text.Split('\n'))
        {
            int eq = line.IndexOf('=');
            // This skips lines without '=' and lines that start with '=', which would give an
            // empty key.
            if (eq <= 0)
            {
                continue;
            }
            // The key is trimmed on both sides, but the value only loses a trailing '\r'. For
            // example, " go = Start\r" gives key "go" and value " Start". A repeated key keeps its
            // last value.
            strings[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).TrimEnd('\r');
        }
    }

    /// <summary>
    /// A missing key shows the key itself.
    /// </summary>
    public string Get(string key)
    {
        return Get(key, key);
    }

    public string Get(string key, string fallback)
    {
        if (loadedLanguage != currentLanguage)
        {
            Load();
        }
        string value;
        // The null check is needed because TryGetValue throws on a null key; a null key returns
        // the fallback instead.
        if (key != null && strings.TryGetValue(key, out value))
        {
            return value;
        }
        return fallback;
    }
}
