// Stand-in for the Unity serializer as the HeavisideCreations framework's data loading uses it (neither is available here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace HeavisideCreations.MasterData;

/// <summary>Unity's serialized fields and "$type" values; an object without a parameterless constructor is made without one.</summary>
internal sealed class SerializedFieldContract : DefaultContractResolver
{
    internal static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings
    {
        ContractResolver = new SerializedFieldContract(),
        Converters = Serialization.Settings.Converters,
        ObjectCreationHandling = ObjectCreationHandling.Replace,
    });

    protected override List<MemberInfo> GetSerializableMembers(Type type) => Serialization.Fields(type).Cast<MemberInfo>().ToList();

    protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization serialization)
    {
        var property = base.CreateProperty(member, serialization);
        property.Readable = property.Writable = true;
        return property;
    }

    protected override JsonObjectContract CreateObjectContract(Type type)
    {
        var contract = base.CreateObjectContract(type);
        if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) == null)
        {
            contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(type);
            contract.DefaultCreatorNonPublic = false;
        }
        return contract;
    }
}
