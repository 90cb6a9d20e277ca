// Stand-in for Unity's UnityEngine.Object: name, instance id, "destroyed equals null", Destroy and Instantiate.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        static readonly Dictionary<int, WeakReference<Object>> s_byId = new Dictionary<int, WeakReference<Object>>();

        readonly int m_instanceId;
        string m_name = "";
        internal bool m_destroyed;
        internal bool m_destroyPending;

        public Object()
        {
            // Ids here count up from 1 in creation order and restart at 1 after ResetIds; Unity
            // gives no such sequence, so code should not depend on it.
            m_instanceId = ++s_nextId;
            s_byId[m_instanceId] = new WeakReference<Object>(this);
        }

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => m_name;
        internal virtual void SetName(string value) { m_name = value ?? ""; }

        public int GetInstanceID() => m_instanceId;

        internal static Object FindById(int id)
        {
            return s_byId.TryGetValue(id, out WeakReference<Object> w) && w.TryGetTarget(out Object o) && !o.m_destroyed ? o : null;
        }

        internal static void ResetIds() { s_byId.Clear(); s_nextId = 0; }
        internal void Forget() { m_destroyed = true; s_byId.Remove(m_instanceId); }

        // Takes effect at the end of the current frame (see Engine.Step).
        public static void Destroy(Object obj) => Lifecycle.Destroy(obj);
        public static void DestroyImmediate(Object obj) => Lifecycle.DestroyNow(obj);

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent);

        static bool IsAlive(Object o) => (object)o != null && !o.m_destroyed;

        public static bool operator ==(Object x, Object y)
        {
            if ((object)x == null) return !IsAlive(y);
            if ((object)y == null) return !IsAlive(x);
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => IsAlive(exists);

        public override bool Equals(object other)
        {
            if (other == null) return !IsAlive(this);
            return other is Object o && this == o;
        }

        public override int GetHashCode() => m_instanceId;
        public override string ToString() => name + " (" + GetType().FullName + ")";
    }
}
