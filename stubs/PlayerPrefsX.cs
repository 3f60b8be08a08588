/*
 * Replacement for the PlayerPrefsX script: booleans and longs kept in PlayerPrefs.
 */
using UnityEngine;

/// <summary>
/// Stores booleans as PlayerPrefs ints 1 or 0, and longs as decimal strings.
/// </summary>
public static class PlayerPrefsX
{
    public static bool GetBool(string name, bool defaultValue = false)
    {
        return PlayerPrefs.HasKey(name) ? PlayerPrefs.GetInt(name) == 1 : defaultValue;
    }

    public static void SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
    }

    public static long GetLong(string key, long defaultValue = 0)
    {
        return long.TryParse(PlayerPrefs.GetString(key, defaultValue.ToString()), out long value) ? value : defaultValue;
    }

    public static void SetLong(string key, long value)
    {
        PlayerPrefs.SetString(key, value.ToString());
    }
}
