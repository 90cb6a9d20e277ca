// Internal: the scene's objects and the Unity lifecycle (Awake, OnEnable/OnDisable, Start, Update, LateUpdate, OnDestroy,
// application messages), message lookup by name, deferred Destroy, and the frame loop behind Engine.Step.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> s_objects = new List<GameObject>();      // creation order, scene and prefabs
        internal static readonly List<Behaviour> s_behaviours = new List<Behaviour>();     // creation order
        static readonly List<Object> s_pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_messages = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int s_loading;
        internal static int s_cloning;
        internal static bool s_quit;

        // No messages while the host builds the scene, while Instantiate copies, or for prefab assets.
        internal static bool Quiet(GameObject go) => s_loading > 0 || s_cloning > 0 || go.IsAsset;

        internal static void OnGameObjectCreated(GameObject go) => s_objects.Add(go);

        internal static void OnComponentAdded(Component c)
        {
            if (!(c is Behaviour b)) return;
            s_behaviours.Add(b);
            GameObject go = c.m_gameObject;
            if (!Quiet(go) && go.activeInHierarchy) Wake(b);
        }

        static void Wake(Behaviour b)
        {
            GameObject go = b.m_gameObject;
            if (!b.m_awoken)
            {
                b.m_awoken = true;
                b.DoAwake();
            }
            if (b.m_enabled && !b.m_live && !b.m_destroyed && go.activeInHierarchy)
            {
                b.m_live = true;
                b.DoEnable();
            }
        }

        static void WakeObject(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                if (go.m_destroyed || !go.activeInHierarchy || Quiet(go)) return;
                if (c is Behaviour b && !b.m_destroyed) Wake(b);
            }
        }

        internal static void ActivateTree(GameObject go)
        {
            if (go.m_destroyed || !go.activeInHierarchy || Quiet(go)) return;
            WakeObject(go);
            foreach (Transform child in go.m_transform.m_children.ToArray())
                if (child.m_parent == go.m_transform) ActivateTree(child.m_gameObject);
        }

        static void DeactivateTree(GameObject go)
        {
            if (go.m_destroyed || go.activeInHierarchy) return;
            foreach (Component c in go.m_components.ToArray())
            {
                if (!(c is Behaviour b)) continue;
                if (b.m_live) { b.m_live = false; b.DoDisable(); }
                if (b is MonoBehaviour mb) Coroutine.StopAll(mb);
            }
            foreach (Transform child in go.m_transform.m_children.ToArray())
                DeactivateTree(child.m_gameObject);
        }

        // A tree that became an asset: its scripts stop running, without messages.
        internal static void Silence(GameObject go)
        {
            foreach (Component c in go.m_components)
                if (c is Behaviour b)
                {
                    b.m_live = false;
                    if (b is MonoBehaviour mb) { Coroutine.StopAll(mb); InvokeCall.Cancel(mb, null); }
                }
            foreach (Transform child in go.m_transform.m_children) Silence(child.m_gameObject);
        }

        internal static void OnHierarchyActiveChanged(GameObject go, bool wasActive)
        {
            if (go.m_destroyed || Quiet(go) || go.activeInHierarchy == wasActive) return;
            if (wasActive) DeactivateTree(go); else ActivateTree(go);
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            GameObject go = b.m_gameObject;
            if (go == null || b.m_destroyed || Quiet(go)) return;
            if (b.m_enabled) { if (go.activeInHierarchy) Wake(b); }
            else if (b.m_live) { b.m_live = false; b.DoDisable(); }
        }

        // Scene load ends: every active object's scripts get Awake then OnEnable, object by object in creation order.
        internal static void EndSceneLoad()
        {
            // Creation order decides which object wakes first here; Unity guarantees no order of
            // Awake between objects.
            foreach (GameObject go in s_objects.ToArray())
            {
                if (go.m_destroyed || Quiet(go)) continue;
                if (go.activeInHierarchy) WakeObject(go); else DeactivateTree(go);
            }
            // as on a device, the scene's scripts hear OnApplicationPause(false) once they are awake
            Pause(false);
        }

        internal static int RootIndex(GameObject go)
        {
            int i = 0;
            foreach (GameObject o in s_objects)
            {
                if (o == (object)go) return i;
                if (!o.m_destroyed && o.m_transform.m_parent == null && !o.m_isPrefab) i++;
            }
            return -1;
        }

        internal static List<GameObject> Roots()
        {
            return s_objects.FindAll(o => !o.m_destroyed && o.m_transform.m_parent == null && !o.m_isPrefab);
        }

        // ---- messages ----

        // The most-derived method with this name and parameter count, public or not.
        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            if (s_messages.TryGetValue((type, name, paramCount), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(object) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(AnyInstance))
                    if (m.Name == name && m.GetParameters().Length == paramCount && !m.ContainsGenericParameters) { found = m; break; }
            s_messages[(type, name, paramCount)] = found;
            return found;
        }

        internal static void Send(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, 0);
            if (m != null) Call(mb, m, null);
        }

        static void Send(MonoBehaviour mb, string message, bool arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, 1);
            if (m != null && m.GetParameters()[0].ParameterType == typeof(bool)) Call(mb, m, new object[] { arg });
        }

        // Calls a script method; an exception is logged (as Unity does) and does not stop the caller.
        internal static void Call(object target, MethodInfo m, object[] args)
        {
            try { m.Invoke(target, args); }
            catch (Exception e) { Report(e); }
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Engine.Exceptions.Add(e);
            Debug.LogException(e);
        }

        // SendMessage rules: a method with this name taking no argument or one argument, on the script (disabled too).
        internal static bool SendMessageTo(MonoBehaviour mb, string name, object value, bool hasArg)
        {
            Type t = mb.GetType();
            MethodInfo m1 = FindMethod(t, name, 1);
            MethodInfo m0 = FindMethod(t, name, 0);
            if (m1 != null && (hasArg || m0 == null) && (value == null || m1.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
            {
                Type pt = m1.GetParameters()[0].ParameterType;
                Call(mb, m1, new object[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) });
                return true;
            }
            if (m0 != null) { Call(mb, m0, null); return true; }
            return false;
        }

        internal static bool SendMessageNoCheck(GameObject go, string name, object value, bool hasArg)
        {
            bool any = false;
            foreach (Component c in go.m_components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_destroyed) any |= SendMessageTo(mb, name, value, hasArg);
            return any;
        }

        internal static void SendMessage(GameObject go, string name, object value, bool hasArg)
        {
            if (!SendMessageNoCheck(go, name, value, hasArg))
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        static IEnumerable<MonoBehaviour> ActiveScripts()
        {
            foreach (Behaviour b in s_behaviours.ToArray())
                if (b is MonoBehaviour mb && mb.m_awoken && !mb.m_destroyed && mb.m_gameObject.activeInHierarchy && !mb.m_gameObject.IsAsset)
                    yield return mb;
        }

        internal static void Pause(bool paused) { foreach (MonoBehaviour mb in ActiveScripts()) Send(mb, "OnApplicationPause", paused); }
        internal static void Focus(bool focused) { foreach (MonoBehaviour mb in ActiveScripts()) Send(mb, "OnApplicationFocus", focused); }

        internal static void Quit()
        {
            if (s_quit) return;
            s_quit = true;
            // Only OnApplicationQuit is sent; Unity then unloads the scene on quit, which sends
            // OnDisable and OnDestroy too.
            foreach (MonoBehaviour mb in ActiveScripts()) Send(mb, "OnApplicationQuit");
        }

        // ---- the frame ----

        internal static void Step()
        {
            // No FixedUpdate, physics or rendering step runs in this frame; Unity sends
            // FixedUpdate at its fixed timestep before Update.
            Time.BeginFrame();
            Behaviour[] scripts = s_behaviours.ToArray();
            foreach (Behaviour b in scripts)
                if (b is MonoBehaviour mb && mb.m_live && !mb.m_started && !mb.m_destroyed)
                {
                    mb.m_started = true;
                    Send(mb, "Start");
                }
            foreach (Behaviour b in scripts)
                if (b is MonoBehaviour mb && mb.m_live && mb.m_started && !mb.m_destroyed) Send(mb, "Update");
            Coroutine.ResumeAfterUpdate();
            InvokeCall.RunDue();
            foreach (Behaviour b in scripts)
                if (b is Animator a && a.m_live && !a.m_destroyed) a.Advance();
            foreach (Behaviour b in scripts)
                if (b is MonoBehaviour mb && mb.m_live && mb.m_started && !mb.m_destroyed) Send(mb, "LateUpdate");
            Coroutine.ResumeEndOfFrame();
            DestroyPending();
            Input.EndFrame();
        }

        // ---- destruction ----

        internal static void Destroy(Object obj)
        {
            if ((object)obj == null || obj.m_destroyed || obj.m_destroyPending) return;
            if (IsAssetObject(obj)) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            obj.m_destroyPending = true;
            s_pendingDestroy.Add(obj);
        }

        static bool IsAssetObject(Object obj)
        {
            if (obj is GameObject g) return g.IsAsset;
            if (obj is Component c) return c.m_gameObject != null && c.m_gameObject.IsAsset;
            return false;
        }

        static void DestroyPending()
        {
            while (s_pendingDestroy.Count > 0)
            {
                Object[] batch = s_pendingDestroy.ToArray();
                s_pendingDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.m_destroyed) return;
            if (obj is GameObject go) DestroyTree(go);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c) DestroyComponent(c);
            else obj.Forget();
        }

        static void DestroyTree(GameObject root)
        {
            if (root.m_destroyed) return;
            List<GameObject> tree = new List<GameObject>();
            Collect(root, tree);
            foreach (GameObject go in tree)
                foreach (Component c in go.m_components.ToArray())
                    if (c is Behaviour b && b.m_live) { b.m_live = false; b.DoDisable(); }
            foreach (GameObject go in tree)
                foreach (Component c in go.m_components.ToArray())
                {
                    if (!(c is Behaviour b) || b.m_destroyed) continue;
                    if (b is MonoBehaviour mb) { Coroutine.StopAll(mb); InvokeCall.Cancel(mb, null); }
                    if (b.m_awoken) b.DoDestroy();
                }
            Transform t = root.m_transform;
            if (t.m_parent != null) { t.m_parent.m_children.Remove(t); t.m_parent = null; }
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.m_components) c.Forget();
                go.Forget();
            }
            s_objects.RemoveAll(o => o.m_destroyed);
            s_behaviours.RemoveAll(b => b.m_destroyed);
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.m_transform.m_children) Collect(child.m_gameObject, into);
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.m_live) { b.m_live = false; b.DoDisable(); }
                if (b is MonoBehaviour mb) { Coroutine.StopAll(mb); InvokeCall.Cancel(mb, null); }
                if (b.m_awoken) b.DoDestroy();
                s_behaviours.Remove(b);
            }
            c.m_gameObject.m_components.Remove(c);
            c.Forget();
        }

        // Unloads everything: scene objects get OnDisable/OnDestroy as when a scene closes, prefabs are dropped silently.
        internal static void Reset()
        {
            s_loading = 0;
            s_cloning = 0;
            foreach (GameObject go in Roots()) DestroyTree(go);
            foreach (GameObject go in s_objects.ToArray())
            {
                foreach (Component c in go.m_components) c.Forget();
                go.Forget();
            }
            s_objects.Clear();
            s_behaviours.Clear();
            s_pendingDestroy.Clear();
            Coroutine.Clear();
            InvokeCall.Clear();
            s_quit = false;
        }
    }
}
