/*
 * Gives a one-argument lookup that returns the value for a key, or the default of TValue when the
 * key is absent.
 */
using System.Collections.Generic;

public static class DictionaryExtension
{
    public static TValue TryGetValue<TKey, TValue>(this Dictionary<TKey, TValue> dict,TKey key)
    {
        dict.TryGetValue(key, out TValue value);
        return value;
    }
}
