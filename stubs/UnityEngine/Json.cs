// Stand-in for Unity's UnityEngine engine API: JsonUtility, handed on to Newtonsoft.Json with Unity's field rules.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            MissingMemberHandling = MissingMemberHandling.Ignore
        };

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var sw = new StringWriter(CultureInfo.InvariantCulture) { NewLine = "\n" };
            using (var writer = new JsonTextWriter(sw) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = 4 })
                JsonSerializer.Create(s_Settings).Serialize(writer, obj);
            return sw.ToString();
        }

        /// <summary>
        /// Newtonsoft here will also read a top-level array or primitive into T, where Unity's
        /// FromJson throws unless the JSON and T are an object type.
        /// </summary>
        public static T FromJson<T>(string json) => (T)JsonConvert.DeserializeObject(json, typeof(T), s_Settings);

        // Fields only (public or [SerializeField]), no properties; objects made as Unity makes them; nulls written as Unity's defaults.
        sealed class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) => Serializer.Fields(objectType).Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                p.ValueProvider = new FieldValueProvider((FieldInfo)member);
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var c = base.CreateObjectContract(objectType);
                c.DefaultCreator = () => Host.Create(objectType);
                c.DefaultCreatorNonPublic = false;
                return c;
            }
        }

        sealed class FieldValueProvider : IValueProvider
        {
            readonly FieldInfo m_Field;
            public FieldValueProvider(FieldInfo field) { m_Field = field; }
            public object GetValue(object target) => m_Field.GetValue(target) ?? Serializer.Default(m_Field.FieldType);
            public void SetValue(object target, object value) => m_Field.SetValue(target, value);
        }
    }
}
