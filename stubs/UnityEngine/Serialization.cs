// Stand-in for Unity's serializer: serialized-field copying for Instantiate, prefab and master data field values (Unity is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine;

/// <summary>Unity's rules: public fields and [SerializeField]/[SerializeReference] fields, no properties.</summary>
internal static class Serialization
{
    static readonly Dictionary<Type, FieldInfo[]> s_Fields = new();
    internal static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings
    {
        ContractResolver = new FieldResolver(),
        Converters = { new ObjectConverter() },
        ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
        ObjectCreationHandling = ObjectCreationHandling.Replace,
    });
    [ThreadStatic] internal static GameObject s_PrefabRoot;

    internal static FieldInfo[] Fields(Type type)
    {
        lock (s_Fields)
        {
            if (s_Fields.TryGetValue(type, out var cached)) return cached;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || f.IsDefined(typeof(SerializeReference)))));
            return s_Fields[type] = list.ToArray();
        }
    }

    internal static FieldInfo FindField(Type type, string name)
    {
        for (var t = type; t != null; t = t.BaseType)
            if (t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is FieldInfo f) return f;
        return null;
    }

    /// <summary>A type by full name in any loaded assembly.</summary>
    internal static Type FindType(string name) => AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).First(t => t != null);

    internal static object Convert(object value, Type type)
    {
        if (value == null || type.IsInstanceOfType(value)) return value;
        if (value is Component c && type == typeof(GameObject)) return c.gameObject;
        if ((value is GameObject || value is Component) && (typeof(Component).IsAssignableFrom(type) || type.IsInterface))
        {
            var owner = value as GameObject ?? ((Component)value).gameObject;
            return owner.GetComponent(type);
        }
        if (value is string s && typeof(Object).IsAssignableFrom(type)) return Resources.Load(s, type);
        if (value is IEnumerable items && !(value is string) && (type.IsArray || typeof(IList).IsAssignableFrom(type)))
        {
            var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            var converted = items.Cast<object>().Select(x => Convert(x, element)).ToArray();
            if (type.IsArray) { var a = Array.CreateInstance(element, converted.Length); converted.CopyTo(a, 0); return a; }
            var list = (IList)Activator.CreateInstance(type);
            foreach (var x in converted) list.Add(x);
            return list;
        }
        return type.IsEnum ? Enum.ToObject(type, value) : System.Convert.ChangeType(value, type);
    }

    internal static void Populate(object target, JObject values)
    {
        foreach (var p in values.Properties())
        {
            if (p.Name == "type") continue;
            var f = FindField(target.GetType(), p.Name);
            f.SetValue(target, p.Value.ToObject(f.FieldType, Serializer));
        }
    }

    static bool HasDefaultConstructor(Type type) => type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null;
    static object New(Type type) => HasDefaultConstructor(type) ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);

    internal static void CopyFields(object source, object target, Dictionary<Object, Object> map)
    {
        foreach (var f in Fields(source.GetType())) f.SetValue(target, Copy(f.GetValue(source), map, 0));
    }

    /// <summary>Copies a serialized value as Instantiate does: references into the cloned tree are remapped, serializable classes copied.</summary>
    static object Copy(object value, Dictionary<Object, Object> map, int depth)
    {
        switch (value)
        {
            // A null value stays null here. Unity's serializer turns a null field of a
            // [Serializable] class into a new instance unless the field is [SerializeReference].
            case null: return null;
            case Object o: return map.TryGetValue(o, out var m) ? m : o;
            case string: return value;
            case Array a:
                var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) array.SetValue(Copy(a.GetValue(i), map, depth), i);
                return array;
        }
        var type = value.GetType();
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            var list = (IList)Activator.CreateInstance(type);
            foreach (var x in (IList)value) list.Add(Copy(x, map, depth));
            return list;
        }
        // This stub returns structs unchanged, so Object references inside them are not remapped
        // into the clone, as Unity would remap them. It also shares values of types Unity doesn't
        // serialize, such as dictionaries or classes without [Serializable], with the clone, where
        // Unity would leave the clone's field at its own initial value.
        if (type.IsValueType || depth > 10 || !type.IsDefined(typeof(SerializableAttribute), false) || type.Namespace?.StartsWith("System") == true) return value;
        // This stub copies the value's runtime type. Without [SerializeReference], Unity keeps
        // only the field's declared type, and with it Unity keeps shared references shared, where
        // this stub makes a separate copy for each occurrence.
        var copy = New(type);
        foreach (var f in Fields(type)) f.SetValue(copy, Copy(f.GetValue(value), map, depth + 1));
        return copy;
    }

    internal static Object CopyObject(Object original)
    {
        var copy = (Object)New(original.GetType());
        CopyFields(original, copy, new Dictionary<Object, Object>());
        copy.name = original.name + "(Clone)";
        return copy;
    }

    sealed class FieldResolver : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(Type objectType) => Fields(objectType).Cast<MemberInfo>().ToList();
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var p = base.CreateProperty(member, memberSerialization);
            p.Readable = p.Writable = true;
            return p;
        }
        /// <summary>An object without a parameterless constructor is made without one.</summary>
        protected override JsonObjectContract CreateObjectContract(Type type)
        {
            var contract = base.CreateObjectContract(type);
            if (!HasDefaultConstructor(type)) (contract.DefaultCreator, contract.DefaultCreatorNonPublic) = (() => RuntimeHelpers.GetUninitializedObject(type), false);
            return contract;
        }
    }

    sealed class ObjectConverter : JsonConverter
    {
        public override bool CanConvert(Type t) =>
            typeof(Object).IsAssignableFrom(t) || (t.IsInterface || t.IsAbstract) && !t.IsArray && t.Namespace?.StartsWith("System") != true;

        public override object ReadJson(JsonReader reader, Type type, object existing, JsonSerializer serializer)
        {
            var token = JToken.Load(reader);
            if (token.Type == JTokenType.Null) return null;
            if (token.Type == JTokenType.String)
            {
                var s = (string)token;
                if (s.StartsWith("@") && s_PrefabRoot != null)
                    return Convert((s.Length == 1 ? s_PrefabRoot.transform : s_PrefabRoot.transform.Find(s.Substring(1))).gameObject, type);
                return Resources.Load(s, type == typeof(Object) ? typeof(GameObject) : type);
            }
            var jo = (JObject)token;
            var value = New(jo["$type"] is JToken name ? FindType((string)name) : type);
            jo.Remove("$type");
            serializer.Populate(jo.CreateReader(), value);
            return value;
        }

        public override bool CanWrite => false;
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
    }
}
