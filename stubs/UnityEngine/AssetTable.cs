// Internal: the host's asset table (Engine.RegisterAsset), used for JsonUtility's {"name":"X"} references.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class AssetTable
    {
        static readonly List<Object> s_assets = new List<Object>();

        internal static void Register(Object asset)
        {
            if ((object)asset != null && !s_assets.Contains(asset)) s_assets.Add(asset);
        }

        internal static Object Find(Type type, string name)
        {
            foreach (Object a in s_assets)
                if (!a.m_destroyed && a.name == name && type.IsInstanceOfType(a)) return a;
            if (typeof(Component).IsAssignableFrom(type))
                foreach (Object a in s_assets)
                    if (!a.m_destroyed && a is GameObject go && go.name == name && go.GetComponent(type) != null) return go.GetComponent(type);
            Object placeholder = null;
            if (type == typeof(Sprite)) placeholder = Sprite.Placeholder(name);
            else if (type == typeof(Texture) || type == typeof(Texture2D)) placeholder = new Texture2D(0, 0) { name = name };
            else if (type == typeof(Material)) placeholder = new Material { name = name };
            else if (type == typeof(AudioClip)) placeholder = AudioClip.Create(name, 0, 1, 44100, false);
            if (placeholder != null) Register(placeholder);
            return placeholder;
        }

        internal static void Clear() => s_assets.Clear();
    }
}
