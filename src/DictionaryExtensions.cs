using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// Dictionary helpers for the save data. SaveDict writes one "key TAB value" line per entry
/// (keys may hold spaces but no tab or newline); LoadDict reads that text back.
/// </summary>
public static class DictionaryExtensions
{
    // The stored value, or defaultValue when the key is missing.
    public static TValue TryGetValueEx<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue defaultValue = default(TValue))
    {
        TValue value;
        if (dict.TryGetValue(key, out value))
        {
            return value;
        }
        return defaultValue;
    }

    public static void AddOrReplace<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue value)
    {
        dict[key] = value;
    }

    // An empty dictionary gives an empty string.
    public static string SaveDict<TKey, TValue>(this Dictionary<TKey, TValue> dict)
    {
        StringBuilder builder = new StringBuilder();
        foreach (KeyValuePair<TKey, TValue> pair in dict)
        {
            builder.Append(Convert.ToString(pair.Key, CultureInfo.InvariantCulture));
            builder.Append('\t');
            builder.Append(Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
            builder.Append('\n');
        }
        return builder.ToString();
    }

    // Fills dict (a new one when null) with exactly the entries of the SaveDict text and returns it.
    public static Dictionary<TKey, TValue> LoadDict<TKey, TValue>(Dictionary<TKey, TValue> dict, string serialized)
    {
        if (dict == null)
        {
            dict = new Dictionary<TKey, TValue>();
        }
        dict.Clear();

        string[] lines = serialized.Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            int tab = lines[i].IndexOf('\t');
            if (tab < 0)
            {
                continue;
            }
            TKey key = (TKey)Convert.ChangeType(lines[i].Substring(0, tab), typeof(TKey), CultureInfo.InvariantCulture);
            TValue value = (TValue)Convert.ChangeType(lines[i].Substring(tab + 1), typeof(TValue), CultureInfo.InvariantCulture);
            dict[key] = value;
        }
        return dict;
    }
}
