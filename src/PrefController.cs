using UnityEngine;

/// <summary>
/// Reads and writes the saved preferences. A bool is kept as 1 or 0. With save true the prefs are
/// written to disk at once; otherwise they are written when the application quits.
/// </summary>
public static class PrefController
{
    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value, bool save = false)
    {
        PlayerPrefs.SetInt(key, value);

        if (save)
        {
            PlayerPrefs.Save();
        }
    }

    public static bool GetBool(string key, bool defaultValue = false)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    public static void SetBool(string key, bool value, bool save = false)
    {
        SetInt(key, value ? 1 : 0, save);
    }
}
