// Internal: one inspector-wired (persistent) listener of a UnityEvent: a target object, a method name and an optional argument.
using System;
using System.Reflection;

namespace UnityEngine.Events
{
    /// <summary>
    /// No call state is kept, so every persistent listener runs; Unity skips a listener whose call
    /// state is Off.
    /// </summary>
    [Serializable]
    internal class PersistentCall
    {
        /// <summary>
        /// Unity's listener modes also include EventDefined, which passes the event's own argument;
        /// this stub has no such mode, so a listener gets only its fixed argument or none.
        /// </summary>
        internal enum Mode { Void, Object, Int, Float, String, Bool }

        [SerializeField] internal Object m_Target;
        [SerializeField] internal string m_MethodName = "";
        [SerializeField] internal Mode m_Mode;
        [SerializeField] internal Object m_ObjectArgument;
        [SerializeField] internal int m_IntArgument;
        [SerializeField] internal float m_FloatArgument;
        [SerializeField] internal string m_StringArgument = "";
        [SerializeField] internal bool m_BoolArgument;

        internal static PersistentCall Make(Object target, string methodName, object argument)
        {
            PersistentCall c = new PersistentCall { m_Target = target, m_MethodName = methodName };
            switch (argument)
            {
                case null: break;
                case Object o: c.m_Mode = Mode.Object; c.m_ObjectArgument = o; break;
                case int i: c.m_Mode = Mode.Int; c.m_IntArgument = i; break;
                case float f: c.m_Mode = Mode.Float; c.m_FloatArgument = f; break;
                case string s: c.m_Mode = Mode.String; c.m_StringArgument = s; break;
                case bool b: c.m_Mode = Mode.Bool; c.m_BoolArgument = b; break;
                default: throw new ArgumentException("A persistent listener argument is an Object, int, float, string or bool");
            }
            return c;
        }

        // Calls the target's method (public or not), with the argument if there is one.
        internal void Invoke()
        {
            if (!m_Target) return;
            object arg = m_Mode switch
            {
                Mode.Object => m_ObjectArgument,
                Mode.Int => m_IntArgument,
                Mode.Float => m_FloatArgument,
                Mode.String => m_StringArgument,
                Mode.Bool => (object)m_BoolArgument,
                _ => null,
            };
            Type argType = m_Mode == Mode.Void ? null : m_Mode == Mode.Object ? typeof(Object) : arg.GetType();
            MethodInfo method = null;
            for (Type t = m_Target.GetType(); t != null && method == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != m_MethodName) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (argType == null ? ps.Length == 0 : ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(argType)) { method = m; break; }
                }
            if (method == null)
            {
                Debug.LogError("UnityEvent: no method " + m_MethodName + " on " + m_Target.GetType().Name);
                return;
            }
            object[] args = argType == null ? null : new[] { arg };
            try { method.Invoke(m_Target, args); }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
