// Stand-in for the PlayerPrefsX helper (global namespace): bools and bool arrays kept in Unity's PlayerPrefs.
using System;
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool GetBool(string key, bool defaultValue = false) => PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;

    public static void SetBool(string key, bool value) => PlayerPrefs.SetInt(key, value ? 1 : 0);

    /// Saved as a string of 0s and 1s behind a "b:" mark.
    public static void SetBoolArray(string key, bool[] values)
    {
        var chars = new char[values.Length];
        for (int i = 0; i < values.Length; i++) chars[i] = values[i] ? '1' : '0';
        PlayerPrefs.SetString(key, "b:" + new string(chars));
    }

    /// The saved array resized to size (padded with defaultValue), or size times defaultValue when none is saved.
    public static bool[] GetBoolArray(string key, bool defaultValue, int size)
    {
        string s = PlayerPrefs.GetString(key, "");
        var result = new bool[size];
        for (int i = 0; i < size; i++)
            result[i] = s.StartsWith("b:") && i + 2 < s.Length ? s[i + 2] == '1' : defaultValue;
        return result;
    }
}
