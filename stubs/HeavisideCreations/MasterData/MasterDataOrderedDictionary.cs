// Stand-in for the HeavisideCreations framework's master data tables (the framework is not available here).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace HeavisideCreations.MasterData;

public interface IIdentifiable { string Id { get; } }

public interface IIndexable { int Index { get; } }

public interface IMasterDataOrderedDictionary<T>
{
    /// <summary>The record with this id, or null.</summary>
    T TryGetFromId(string id);

    /// <summary>The records in index order.</summary>
    IEnumerable<T> Enumerable { get; }

    int Count { get; }
}

/// <summary>
/// A table read from a JSON array of records. Each record is made through its constructor, whose parameters
/// take the fields named m_ + parameter name (index -> m_Index, id -> m_Id), then its other serialized fields
/// are filled; [SerializeReference] values carry "$type".
/// </summary>
public class MasterDataOrderedDictionary<TRecord, TInterface> : IMasterDataOrderedDictionary<TInterface> where TRecord : class, TInterface
{
    private readonly List<TInterface> m_Records = new();
    private readonly Dictionary<string, TInterface> m_RecordsById = new();

    public IEnumerable<TInterface> Enumerable => m_Records;
    public int Count => m_Records.Count;
    public TInterface TryGetFromId(string id) => id != null && m_RecordsById.TryGetValue(id, out var record) ? record : default;

    /// <summary>Loads the table from the resource at dataPath (e.g. "Data/Message") and registers it.</summary>
    protected static void InitializeImpl(string dataPath)
    {
        var text = Resources.Load<TextAsset>(dataPath).text;
        var serializer = Serialization.Serializer;
        var constructor = typeof(TRecord).GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
        var parameters = constructor.GetParameters();
        var table = new MasterDataOrderedDictionary<TRecord, TInterface>();
        var rows = new List<(int index, TRecord record)>();
        foreach (JObject json in JArray.Parse(text))
        {
            var arguments = parameters
                .Select(p => json["m_" + char.ToUpperInvariant(p.Name[0]) + p.Name.Substring(1)]?.ToObject(p.ParameterType, serializer)
                             ?? (p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null))
                .ToArray();
            var record = (TRecord)constructor.Invoke(arguments);
            serializer.Populate(json.CreateReader(), record);
            table.m_RecordsById.Add((string)json["m_Id"], record);
            rows.Add(((int)json["m_Index"], record));
        }
        table.m_Records.AddRange(rows.OrderBy(row => row.index).Select(row => (TInterface)row.record));
        ServiceLocator.Register<IMasterDataOrderedDictionary<TInterface>>(table);
    }
}
