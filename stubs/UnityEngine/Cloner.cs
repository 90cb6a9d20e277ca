// Internal: Object.Instantiate. Copies a GameObject tree (names, active flags, tags, transforms, every component with its
// serialized fields); references into the copied tree are pointed at the copies, others stay; then the copy wakes up.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const int MaxDepth = 10;

        internal static Object Instantiate(Object original, Transform parent)
        {
            if ((object)original == null || original.m_destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (!(original is GameObject) && !(original is Component))
            {
                Object copy = (Object)SerializedFields.New(original.GetType());
                CopyFields(original, copy, original.GetType(), map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).m_gameObject;
            GameObject root;
            Lifecycle.s_cloning++;
            try
            {
                List<(Component, Component)> pairs = new List<(Component, Component)>();
                root = CopyTree(source, map, pairs);
                root.name = source.name + "(Clone)";
                foreach ((Component from, Component to) in pairs)
                {
                    if (from is Transform ft) ((Transform)to).CopyValuesFrom(ft);
                    if (from is Behaviour fb) ((Behaviour)to).m_enabled = fb.m_enabled;
                    CopyFields(from, to, from.GetType(), map, 0);
                }
                if (parent != null) root.m_transform.SetParent(parent, false);
            }
            finally { Lifecycle.s_cloning--; }
            Lifecycle.ActivateTree(root);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject dst = src.m_transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            dst.m_activeSelf = src.m_activeSelf;
            dst.tag = src.tag;
            map[src] = dst;
            foreach (Component c in src.m_components)
            {
                Component copy;
                if (c is Transform) copy = dst.m_transform;
                else
                {
                    copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    dst.Attach(copy);
                    Lifecycle.OnComponentAdded(copy);
                }
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in src.m_transform.m_children)
            {
                GameObject childCopy = CopyTree(child.m_gameObject, map, pairs);
                childCopy.m_transform.m_parent = dst.m_transform;
                dst.m_transform.m_children.Add(childCopy.m_transform);
            }
            return dst;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields.Of(type))
                f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, depth));
        }

        static object CopyValue(object value, Type t, Dictionary<Object, Object> map, int depth)
        {
            if (SerializedFields.IsPlain(t)) return value;
            if (typeof(Object).IsAssignableFrom(t))
                return value is Object o && map.TryGetValue(o, out Object mapped) ? mapped : value;
            if (t.IsArray)
            {
                Type e = t.GetElementType();
                Array src = value as Array;
                Array dst = Array.CreateInstance(e, src == null ? 0 : src.Length);
                for (int i = 0; dst.Length > 0 && i < src.Length; i++) dst.SetValue(CopyValue(src.GetValue(i), e, map, depth + 1), i);
                return dst;
            }
            if (SerializedFields.IsList(t))
            {
                Type e = t.GetGenericArguments()[0];
                IList dst = (IList)Activator.CreateInstance(t);
                if (value is IList src)
                    foreach (object item in src) dst.Add(CopyValue(item, e, map, depth + 1));
                return dst;
            }
            if (depth >= MaxDepth) return value;
            object copy = SerializedFields.New(t);
            if (value != null) CopyFields(value, copy, t, map, depth + 1);
            return copy;
        }
    }
}
