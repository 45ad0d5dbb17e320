// Stand-in for Unity's UnityEngine engine API: the serializer's field rules (Instantiate copies fields, AddComponent fills defaults, JsonUtility's members).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serializer
    {
        const int MaxDepth = 10;
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        // Public or [SerializeField] instance fields of serializable types, base classes first.
        internal static FieldInfo[] Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out var cached)) return cached;
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType) chain.Insert(0, t);
            var fields = new List<FieldInfo>();
            foreach (var t in chain)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
                        fields.Add(f);
            return s_Fields[type] = fields.ToArray();
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        static bool IsElement(Type t) => !t.IsArray && !IsList(t) && IsSerializable(t);

        static bool IsSerializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            if (IsList(t)) return IsElement(t.GetGenericArguments()[0]);
            if (t == typeof(string) || t.IsPrimitive || t.IsEnum || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.Assembly == typeof(object).Assembly || t.IsGenericType) return false;
            if (t.IsValueType) return t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute), false);
            return t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
        }

        // A serialized copy of `value` as a field of declared `type`: null strings, lists, arrays and
        // [Serializable] objects become "", empty and new instances; references into the cloned hierarchy are remapped.
        internal static object Copy(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (type == typeof(string)) return value ?? "";
            if (typeof(Object).IsAssignableFrom(type))
                return value is Object o && map != null && map.TryGetValue(o, out var clone) ? clone : value;
            // A struct comes back as it is in this stub, so null strings or lists inside it stay
            // null and Object references in it are not remapped to the clones; Unity's serializer
            // walks a serializable struct's fields as it does a class's.
            if (type.IsValueType) return value;
            if (type.IsArray)
            {
                var e = type.GetElementType();
                var src = value as Array;
                var a = Array.CreateInstance(e, src?.Length ?? 0);
                for (int i = 0; i < a.Length; i++) a.SetValue(Copy(src.GetValue(i), e, map, depth + 1), i);
                return a;
            }
            if (IsList(type))
            {
                var e = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                if (value is IList src)
                    foreach (var item in src) list.Add(Copy(item, e, map, depth + 1));
                return list;
            }
            if (depth > MaxDepth) return null;
            var inst = Host.Create(type);
            foreach (var f in Fields(type)) f.SetValue(inst, Copy(f.GetValue(value ?? inst), f.FieldType, map, depth + 1));
            return inst;
        }

        internal static object Default(Type type) => typeof(Object).IsAssignableFrom(type) ? null : Copy(null, type, null, 1);

        internal static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map, 1));
        }

        internal static void FillDefaults(Component c)
        {
            foreach (var f in Fields(c.GetType()))
                if (f.GetValue(c) == null) f.SetValue(c, Default(f.FieldType));
        }
    }
}
