// Stand-in for Unity's UnityEngine.GameObject: a named, activatable holder of components, always with a Transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_isPrefab;
        string m_tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            m_transform = rect ? new RectTransform() : new Transform();
            Attach(m_transform);
            Lifecycle.OnGameObjectCreated(this);
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public GameObject gameObject => this;
        public Transform transform => m_transform;
        /// <summary>
        /// In this stub any string is accepted as a tag, unlike Unity, which raises an error when
        /// the tag is not defined in the project's tag list.
        /// </summary>
        public string tag { get => m_tag; set => m_tag = value; }
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.m_gameObject.activeInHierarchy);

        // A GameObject is an asset (a prefab, never messaged, not in the scene) when its root was made a prefab.
        internal bool IsAsset
        {
            get
            {
                Transform t = m_transform;
                while (t.m_parent != null) t = t.m_parent;
                return t.m_gameObject.m_isPrefab;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            Lifecycle.OnHierarchyActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
            {
                if (!(m_transform is RectTransform)) m_transform.ReplaceWith(new RectTransform());
                return m_transform;
            }
            if (NeedsRectTransform(componentType) && !(m_transform is RectTransform)) m_transform.ReplaceWith(new RectTransform());
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                Debug.LogError("Can't add component '" + componentType.Name + "' to " + name + " because such a component is already added");
                return null;
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            Lifecycle.OnComponentAdded(c);
            return c;
        }

        // UI components live on RectTransforms, as Unity's [RequireComponent(typeof(RectTransform))] makes them.
        static bool NeedsRectTransform(Type t) =>
            typeof(Canvas).IsAssignableFrom(t) || (typeof(EventSystems.UIBehaviour).IsAssignableFrom(t) && !typeof(EventSystems.EventSystem).IsAssignableFrom(t));

        internal void Attach(Component c)
        {
            c.m_gameObject = this;
            m_components.Add(c);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
                if (c is T t) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_components)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (includeInactive || activeInHierarchy)
            {
                T own = GetComponent<T>();
                if (own != null) return own;
            }
            foreach (Transform child in m_transform.m_children)
            {
                T found = child.m_gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in m_components)
                if (c is T t) list.Add(t);
            foreach (Transform child in m_transform.m_children)
                child.m_gameObject.CollectInChildren(list, includeInactive);
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                if (!includeInactive && !t.m_gameObject.activeInHierarchy) continue;
                T found = t.m_gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public void SendMessage(string methodName) => Lifecycle.SendMessage(this, methodName, null, false);
        public void SendMessage(string methodName, object value) => Lifecycle.SendMessage(this, methodName, value, true);

        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, false);
        public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, true);

        void BroadcastMessage(string methodName, object parameter, bool hasArg)
        {
            List<GameObject> all = new List<GameObject>();
            foreach (Transform t in m_transform.GetComponentsInChildren<Transform>()) all.Add(t.m_gameObject);
            bool any = false;
            foreach (GameObject go in all)
                any |= Lifecycle.SendMessageNoCheck(go, methodName, parameter, hasArg);
            if (!any) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
    }
}
