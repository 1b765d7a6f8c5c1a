using System;
using UnityEngine;

/// <summary>
/// Int arrays kept in PlayerPrefs as comma-separated strings.
/// </summary>
public static class PlayerPrefsX
{
    public static bool SetIntArray(string key, int[] intArray)
    {
        PlayerPrefs.SetString(key, string.Join(",", intArray));
        return true;
    }

    /// <summary>
    /// An empty array when the key is missing.
    /// </summary>
    public static int[] GetIntArray(string key)
    {
        string text = PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : string.Empty;
        if (text == string.Empty)
        {
            return new int[0];
        }
        return Array.ConvertAll(text.Split(','), int.Parse);
    }
}
