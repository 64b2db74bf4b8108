// Stand-in for the PlayerPrefsElite package: a typed key-value store kept in memory, emptied by EngineHost.Reset.
using System.Collections.Generic;
using UnityEngine;

public static class PlayerPrefsElite
{
    private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

    static PlayerPrefsElite()
    {
        EngineHost.OnReset += _values.Clear;
    }

    public static bool HasKey(string pKey)
    {
        return _values.ContainsKey(pKey);
    }

    public static void DeleteKey(string pKey)
    {
        _values.Remove(pKey);
    }

    public static void SetBoolean(string pKey, bool pValue)
    {
        _values[pKey] = pValue;
    }

    public static bool GetBoolean(string pKey)
    {
        return _values.TryGetValue(pKey, out object value) && value is bool b && b;
    }

    public static void SetInt(string pKey, int pValue)
    {
        _values[pKey] = pValue;
    }

    public static int GetInt(string pKey)
    {
        return _values.TryGetValue(pKey, out object value) && value is int i ? i : 0;
    }

    public static void SetString(string pKey, string pValue)
    {
        _values[pKey] = pValue;
    }

    public static string GetString(string pKey)
    {
        return _values.TryGetValue(pKey, out object value) && value is string s ? s : "";
    }

    // Arrays are copied in and out, as a stored value would be.
    public static void SetIntArray(string pKey, int[] pValue)
    {
        _values[pKey] = (int[])pValue.Clone();
    }

    public static int[] GetIntArray(string pKey)
    {
        return _values.TryGetValue(pKey, out object value) && value is int[] a ? (int[])a.Clone() : new int[0];
    }
}
