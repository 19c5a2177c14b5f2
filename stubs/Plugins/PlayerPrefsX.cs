// Stand-in for the PlayerPrefsX script (bools and arrays kept in PlayerPrefs): a bool is stored as the int 1 or 0,
// an array as one string of comma-separated values ("1,0,3"; bools as 1/0).
using System;
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
    }

    // An unset key reads as false.
    public static bool GetBool(string name)
    {
        return PlayerPrefs.GetInt(name, 0) == 1;
    }

    public static void SetIntArray(string key, int[] intArray)
    {
        PlayerPrefs.SetString(key, string.Join(",", intArray));
    }

    // An unset key reads as an empty array.
    public static int[] GetIntArray(string key)
    {
        string value = PlayerPrefs.GetString(key, "");
        if (value == "") return new int[0];
        return Array.ConvertAll(value.Split(','), int.Parse);
    }

    public static void SetBoolArray(string key, bool[] boolArray)
    {
        SetIntArray(key, Array.ConvertAll(boolArray, b => b ? 1 : 0));
    }

    public static bool[] GetBoolArray(string key)
    {
        return Array.ConvertAll(GetIntArray(key), i => i == 1);
    }
}
