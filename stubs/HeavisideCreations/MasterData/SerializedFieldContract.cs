// Stand-in for the Unity serializer as the HeavisideCreations framework's data loading uses it (neither is available here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace HeavisideCreations.MasterData
{
    /// <summary>Reads public and [SerializeField] fields like Unity; objects without a parameterless constructor are made without one.</summary>
    internal sealed class SerializedFieldContract : DefaultContractResolver, ISerializationBinder
    {
        internal static readonly JsonSerializerSettings Settings = new()
        {
            ContractResolver = new SerializedFieldContract(),
            SerializationBinder = new SerializedFieldContract(),
            TypeNameHandling = TypeNameHandling.Auto,
            MetadataPropertyHandling = MetadataPropertyHandling.ReadAhead,
        };

        protected override List<MemberInfo> GetSerializableMembers(Type type)
        {
            var fields = new List<MemberInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                                 .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField)) || f.IsDefined(typeof(SerializeReference))));
            return fields;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization serialization)
        {
            var property = base.CreateProperty(member, serialization);
            property.Readable = property.Writable = true;
            return property;
        }

        protected override JsonObjectContract CreateObjectContract(Type type)
        {
            var contract = base.CreateObjectContract(type);
            if (!type.IsAbstract && type.GetConstructor(Type.EmptyTypes) == null)
            {
                contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(type);
                contract.DefaultCreatorNonPublic = false;
            }
            return contract;
        }

        public Type BindToType(string assemblyName, string typeName) =>
            AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null)
            ?? throw new JsonSerializationException($"Unknown type '{typeName}'.");

        public void BindToName(Type serializedType, out string assemblyName, out string typeName)
        {
            assemblyName = null;
            typeName = serializedType.FullName;
        }
    }
}
