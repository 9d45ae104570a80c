// Stand-in for the HeavisideCreations framework's collection extensions (the framework is not available here).
using System.Collections.Generic;

namespace HeavisideCreations.Extensions;

public static class DictionaryExtensions
{
    /// <summary>Copies a read-only dictionary into a new dictionary.</summary>
    public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> source) => new(source);
}
