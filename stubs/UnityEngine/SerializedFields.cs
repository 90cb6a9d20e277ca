// Internal: Unity's serialization rules, shared by Instantiate and JsonUtility: which fields are serialized and which types can be.
using System;
using System.Collections.Generic;
using System.Reflection;

#pragma warning disable SYSLIB0050 // [Serializable]/[NonSerialized] flags are exactly Unity's rules

namespace UnityEngine
{
    internal static class SerializedFields
    {
        static readonly Dictionary<Type, FieldInfo[]> s_cache = new Dictionary<Type, FieldInfo[]>();

        // Public fields and [SerializeField] non-public ones, not static/const/readonly/[NonSerialized], base classes first.
        internal static FieldInfo[] Of(Type type)
        {
            if (s_cache.TryGetValue(type, out FieldInfo[] fields)) return fields;
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            List<FieldInfo> list = new List<FieldInfo>();
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (IsSerializable(f.FieldType)) list.Add(f);
                }
            fields = list.ToArray();
            s_cache[type] = fields;
            return fields;
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            if (IsList(t)) return IsElement(t.GetGenericArguments()[0]);
            return IsPlain(t) || typeof(Object).IsAssignableFrom(t) || IsCustom(t);
        }

        internal static bool IsPlain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string);
        internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        static bool IsElement(Type e) => !e.IsArray && !IsList(e) && IsSerializable(e);

        // A [Serializable] class or struct of the game or the stand-in (not a System type, not a UnityEngine.Object).
        internal static bool IsCustom(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t.IsInterface || t.IsAbstract || t.ContainsGenericParameters || t.IsPointer) return false;
            if ((t.Attributes & TypeAttributes.Serializable) == 0) return false;
            if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.Namespace == null || !t.Namespace.StartsWith("System", StringComparison.Ordinal);
        }

        internal static object New(Type t) => t.IsValueType ? Activator.CreateInstance(t) : Activator.CreateInstance(t, true);
    }
}
