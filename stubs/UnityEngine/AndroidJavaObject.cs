// Stand-in for Unity's UnityEngine.AndroidJavaObject: the device side; every call it is handed is recorded in Engine.AndroidCalls.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string m_className;

        public AndroidJavaObject(string className, params object[] args) { m_className = className; }

        public void Call(string methodName, params object[] args) => Record(methodName, false, args);
        public void CallStatic(string methodName, params object[] args) => Record(methodName, true, args);

        void Record(string methodName, bool isStatic, object[] args)
        {
            Engine.AndroidCalls.Add(new Engine.AndroidCall { ClassName = m_className, Method = methodName, Static = isStatic, Args = args ?? new object[0] });
        }

        public void Dispose() { }
    }
}
