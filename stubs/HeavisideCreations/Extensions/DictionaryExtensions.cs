// Stand-in for the HeavisideCreations framework's collection extensions (the framework is not available here).
using System.Collections.Generic;

namespace HeavisideCreations.Extensions;

public static class DictionaryExtensions
{
    public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> source) => new(source);
}
