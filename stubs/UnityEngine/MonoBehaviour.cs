// Stand-in for Unity's UnityEngine.MonoBehaviour: a script; its messages (Awake, Update, ...) are found by name, and it runs coroutines and Invokes.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal override void DoAwake() => Lifecycle.Send(this, "Awake");
        internal override void DoEnable() => Lifecycle.Send(this, "OnEnable");
        internal override void DoDisable() => Lifecycle.Send(this, "OnDisable");
        internal override void DoDestroy() => Lifecycle.Send(this, "OnDestroy");

        // Runs the routine at once up to its first yield, as Unity does.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // A null routine here logs an error and returns null, unlike Unity, which throws a
            // NullReferenceException with the message "routine is null".
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (m_destroyed || m_gameObject == null || !m_gameObject.activeInHierarchy || m_gameObject.IsAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutine.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopCoroutine(IEnumerator routine) => Coroutine.StopRoutine(this, routine);
        public void StopAllCoroutines() => Coroutine.StopAll(this);

        public void Invoke(string methodName, float time) => InvokeCall.Add(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => InvokeCall.Add(this, methodName, time, repeatRate);
        public void CancelInvoke() => InvokeCall.Cancel(this, null);
        public void CancelInvoke(string methodName) => InvokeCall.Cancel(this, methodName);
        public bool IsInvoking() => InvokeCall.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => InvokeCall.IsInvoking(this, methodName);
    }
}
