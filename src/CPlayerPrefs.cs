using UnityEngine;

/// <summary>
/// PlayerPrefs with bool and long values; values are kept as they are (no encryption).
/// </summary>
public class CPlayerPrefs
{
    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static bool GetBool(string key, bool defaultValue = false)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    // PlayerPrefs holds no long, so it is kept as a string.
    public static long GetLong(string key, long defaultValue = 0)
    {
        long value;
        return long.TryParse(PlayerPrefs.GetString(key, ""), out value) ? value : defaultValue;
    }

    public static void SetLong(string key, long value)
    {
        PlayerPrefs.SetString(key, value.ToString());
    }
}
