// Stand-in for the Unity engine: JsonUtility, handing on to Newtonsoft.Json with Unity's rules:
// public and [SerializeField] fields only (no properties, no [NonSerialized]), enums as numbers, null
// strings written as "", and fields missing from the text keep the values the constructor gave them.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        sealed class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                foreach (FieldInfo f in Object.SerializedFields(objectType))
                {
                    if (!typeof(Object).IsAssignableFrom(f.FieldType) && !IsDictionary(f.FieldType)) members.Add(f);
                }
                return members;
            }

            static bool IsDictionary(Type t)
            {
                return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>);
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                if (p.PropertyType == typeof(string)) p.ValueProvider = new EmptyForNull(p.ValueProvider);
                return p;
            }
        }

        /// <summary>Unity writes a null string as "".</summary>
        sealed class EmptyForNull : IValueProvider
        {
            readonly IValueProvider mInner;

            public EmptyForNull(IValueProvider inner)
            {
                mInner = inner;
            }

            public object GetValue(object target)
            {
                return mInner.GetValue(target) ?? string.Empty;
            }

            public void SetValue(object target, object value)
            {
                mInner.SetValue(target, value);
            }
        }

        static readonly JsonSerializerSettings sSettings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnly(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            NullValueHandling = NullValueHandling.Include,
        };

        public static string ToJson(object obj)
        {
            return obj == null ? string.Empty : JsonConvert.SerializeObject(obj, sSettings);
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            // A type derived from Object is not refused here and Newtonsoft builds a new instance
            // of it, unlike Unity, whose FromJson throws an ArgumentException for MonoBehaviour
            // and ScriptableObject types.
            return JsonConvert.DeserializeObject(json, type, sSettings);
        }
    }
}
