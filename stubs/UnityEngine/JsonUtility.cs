// Stand-in for the Unity engine (UnityEngine): JsonUtility (public and [SerializeField] fields only), handing on to Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine;

public static class JsonUtility
{
    sealed class FieldsOnly : DefaultContractResolver
    {
        /// <summary>
        /// Field types are not checked for [Serializable], so fields holding plain custom classes
        /// are written and read here, while Unity's JsonUtility leaves such fields out.
        /// </summary>
        protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
        {
            List<JsonProperty> r = new List<JsonProperty>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        && !typeof(IDictionary).IsAssignableFrom(f.FieldType) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        JsonProperty p = CreateProperty(f, memberSerialization);
                        p.Readable = p.Writable = true;
                        r.Add(p);
                    }
            return r;
        }
    }

    static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings
    {
        ContractResolver = new FieldsOnly(),
        ObjectCreationHandling = ObjectCreationHandling.Replace,
        ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
    };

    public static string ToJson(object obj) => ToJson(obj, false);
    public static string ToJson(object obj, bool prettyPrint)
    {
        return obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, s_settings);
    }
    public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default(T) : JsonConvert.DeserializeObject<T>(json, s_settings);
}
