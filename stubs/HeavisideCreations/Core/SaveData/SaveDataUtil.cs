// Stand-in for the HeavisideCreations framework's save files (the framework is not available here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HeavisideCreations.SaveData;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace HeavisideCreations.Core.SaveData;

/// <summary>
/// Files live under Application.persistentDataPath: {"version":v,"values":[[key,value],...]} in visit order.
/// A list value holds one such entry array per element.
/// </summary>
public static class SaveDataUtil
{
    public static void Save(IVisitable target, string relativePath, int version)
    {
        var visitor = new Visitor(new JArray(), false, version);
        target.Visit(visitor);
        var path = Path.Combine(Application.persistentDataPath, relativePath);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, new JObject { ["version"] = version, ["values"] = visitor.Entries }.ToString(Newtonsoft.Json.Formatting.None));
    }

    /// <summary>A missing file leaves the target as it is.</summary>
    public static void Load(IVisitable target, string relativePath, int version)
    {
        var path = Path.Combine(Application.persistentDataPath, relativePath);
        if (!File.Exists(path)) return;
        var json = JObject.Parse(File.ReadAllText(path));
        target.Visit(new Visitor((JArray)json["values"], true, (int)json["version"]));
    }

    private sealed class Visitor : ISaveDataVisitor
    {
        public readonly JArray Entries;
        private readonly bool m_isLoading;
        private readonly int m_Version;
        private int m_Cursor;

        public Visitor(JArray entries, bool isLoading, int version)
        {
            Entries = entries;
            m_isLoading = isLoading;
            m_Version = version;
        }

        /// <summary>Saving appends the entry; loading finds the next entry with the key and returns its value, or null.</summary>
        private JToken Visit(ulong key, int version, Func<JToken> value)
        {
            if (!m_isLoading)
            {
                Entries.Add(new JArray(key, value()));
                return null;
            }
            if (version > m_Version) return null;
            for (var i = m_Cursor; i < Entries.Count; i++)
            {
                if (Entries[i][0].ToString() != key.ToString()) continue;
                m_Cursor = i + 1;
                return Entries[i][1];
            }
            return null;
        }

        private T Read<T>(T value, ulong key, int version, T defaultValue, Func<T, JToken> write, Func<JToken, T> read)
        {
            var token = Visit(key, version, () => write(value));
            return !m_isLoading ? value : token == null ? defaultValue : read(token);
        }

        public void VisitInt(ref int value, int version, uint key, int defaultValue) => value = Read(value, key, version, defaultValue, v => v, t => (int)t);
        public void VisitBool(ref bool value, int version, uint key, bool defaultValue) => value = Read(value, key, version, defaultValue, v => v, t => (bool)t);
        public void VisitFloat(ref float value, int version, uint key, float defaultValue) => value = Read(value, key, version, defaultValue, v => v, t => (float)t);
        public void VisitTimeSpan(ref TimeSpan value, int version, ulong key, TimeSpan defaultValue) =>
            value = Read(value, key, version, defaultValue, v => v.Ticks, t => TimeSpan.FromTicks((long)t));
        public void VisitDateTime(ref DateTime value, int version, ulong key, DateTime defaultValue) =>
            value = Read(value, key, version, defaultValue, v => v.ToBinary(), t => DateTime.FromBinary((long)t));

        public void VisitIntIntDictionary(ref Dictionary<int, int> value, int version, uint keysKey, uint valuesKey)
        {
            var source = value ?? new Dictionary<int, int>();
            var keys = Visit(keysKey, version, () => new JArray(source.Keys));
            var values = Visit(valuesKey, version, () => new JArray(source.Values));
            if (keys != null && values != null) value = keys.Values<int>().Zip(values.Values<int>()).ToDictionary(p => p.First, p => p.Second);
        }

        public void VisitList<T>(List<T> list, int version, uint key) where T : IVisitable, new()
        {
            var items = Visit(key, version, () => new JArray(list.Select(item =>
            {
                var visitor = new Visitor(new JArray(), false, m_Version);
                item.Visit(visitor);
                return visitor.Entries;
            })));
            if (items == null) return;
            list.Clear();
            foreach (JArray entries in items)
            {
                var item = new T();
                item.Visit(new Visitor(entries, true, m_Version));
                list.Add(item);
            }
        }
    }
}
