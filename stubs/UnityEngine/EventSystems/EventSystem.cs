// Stand-in for Unity's UnityEngine.EventSystems.EventSystem: EventSystem.current (the enabled one in the scene), and the
// pointer dispatch behind Engine.PointerDown/PointerUp, done as Unity's input module and ExecuteEvents do it.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        static GameObject s_pointerObject;   // what a raycast hits during a pointer call
        static GameObject s_pressed;
        static GameObject s_downTarget;
        static PointerEventData s_data;

        internal static void ResetPointer()
        {
            current = null;
            s_pointerObject = s_pressed = s_downTarget = null;
            s_data = null;
        }

        protected virtual void OnEnable() { if (current == null) current = this; }
        protected virtual void OnDisable() { if (current == this) current = null; }

        // The pointed object and its active ancestors (what a UI raycast would hit), topmost first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            for (Transform t = s_pointerObject != null ? s_pointerObject.transform : null; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy) raycastResults.Add(new RaycastResult { gameObject = t.gameObject });
        }

        /// <summary>
        /// In this stub the pointer sends only down, up and click, with event data that has no
        /// position or raycast details, unlike Unity's input module, which also sends enter, exit,
        /// drag and drop events and updates the selection.
        /// </summary>
        internal static GameObject PointerDown(GameObject target)
        {
            if (current == null) { Debug.LogError("Engine.PointerDown: there is no EventSystem in the scene"); return null; }
            s_downTarget = target;
            s_data = new PointerEventData(current);
            s_pointerObject = target;
            try
            {
                GameObject pressed = ExecuteHierarchy<IPointerDownHandler>(target, h => h.OnPointerDown(s_data));
                if (pressed == null) pressed = GetEventHandler<IPointerClickHandler>(target);
                s_pressed = pressed;
                return pressed;
            }
            finally { s_pointerObject = null; }
        }

        internal static void PointerUp(GameObject releasedOver)
        {
            if (s_data == null) { Debug.LogError("Engine.PointerUp: no pointer is down"); return; }
            GameObject over = releasedOver ?? s_downTarget;
            GameObject pressed = s_pressed;
            PointerEventData data = s_data;
            s_pointerObject = over;
            try
            {
                if (pressed != null) Execute<IPointerUpHandler>(pressed, h => h.OnPointerUp(data));
                GameObject clickHandler = GetEventHandler<IPointerClickHandler>(over);
                if (pressed != null && clickHandler == pressed) Execute<IPointerClickHandler>(pressed, h => h.OnPointerClick(data));
            }
            finally
            {
                s_pointerObject = null;
                s_pressed = null;
                s_downTarget = null;
                s_data = null;
            }
        }

        // The first object from go upwards with an active and enabled T handler.
        static GameObject GetEventHandler<T>(GameObject go) where T : class
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }

        static GameObject ExecuteHierarchy<T>(GameObject go, Action<T> call) where T : class
        {
            GameObject handler = GetEventHandler<T>(go);
            if (handler != null) Execute(handler, call);
            return handler;
        }

        static void Execute<T>(GameObject go, Action<T> call) where T : class
        {
            if (go == null) return;
            foreach (T h in Handlers<T>(go))
            {
                try { call(h); }
                catch (Exception e) { Lifecycle.Report(e); }
            }
        }

        static List<T> Handlers<T>(GameObject go) where T : class
        {
            List<T> list = new List<T>();
            foreach (Component c in go.GetComponents<Component>())
                if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) list.Add(h);
            return list;
        }
    }
}
