// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEventBase, UnityEvent, UnityEvent<T0>).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // Unity's PersistentListenerMode values.
    public enum PersistentListenerMode { EventDefined = 0, Void = 1, Object = 2, Int = 3, Float = 4, String = 5, Bool = 6 }

    // A listener wired in the inspector, kept as data so that Instantiate copies it and points it at the copies.
    [Serializable]
    internal class PersistentCall
    {
        public Object target;
        public string methodName;
        public int intArgument;
        public string stringArgument;
        public bool boolArgument;
        public Object objectArgument;
        public int mode;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] private List<Delegate> m_Calls;

        private List<Delegate> Calls { get { return m_Calls ?? (m_Calls = new List<Delegate>()); } }

        internal void AddPersistentCall(PersistentCall call)
        {
            if (m_PersistentCalls == null) m_PersistentCalls = new List<PersistentCall>();
            m_PersistentCalls.Add(call);
        }

        protected void AddCall(Delegate call) { Calls.Add(call); }
        /// <summary>
        /// Removes only the first equal delegate; Unity removes every runtime listener with the
        /// same target and method.
        /// </summary>
        protected void RemoveCall(Delegate call) { Calls.Remove(call); }

        public void RemoveAllListeners() { Calls.Clear(); }

        protected abstract Type[] EventArgumentTypes { get; }

        // Persistent calls first, then runtime listeners (on a copy of the list, as Unity does).
        protected Delegate[] InvokePersistent(object[] eventArgs)
        {
            var runtime = Calls.ToArray();
            if (m_PersistentCalls == null) return runtime;
            foreach (var call in m_PersistentCalls.ToArray())
            {
                if (call.target == null || string.IsNullOrEmpty(call.methodName)) continue;
                object[] args;
                var method = FindMethod(call, out args, eventArgs);
                if (method == null)
                    throw new MissingMethodException(call.target.GetType().Name, call.methodName);
                try { method.Invoke(call.target, args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
            return runtime;
        }

        private MethodInfo FindMethod(PersistentCall call, out object[] args, object[] eventArgs)
        {
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            Type[] types;
            switch ((PersistentListenerMode)call.mode)
            {
                case PersistentListenerMode.Void: types = Type.EmptyTypes; args = new object[0]; break;
                case PersistentListenerMode.Int: types = new[] { typeof(int) }; args = new object[] { call.intArgument }; break;
                case PersistentListenerMode.String: types = new[] { typeof(string) }; args = new object[] { call.stringArgument }; break;
                case PersistentListenerMode.Bool: types = new[] { typeof(bool) }; args = new object[] { call.boolArgument }; break;
                case PersistentListenerMode.Object:
                    args = new object[] { call.objectArgument };
                    for (var t = call.target.GetType(); t != null; t = t.BaseType)
                        foreach (var m in t.GetMethods(flags | BindingFlags.DeclaredOnly))
                        {
                            var ps = m.GetParameters();
                            if (m.Name == call.methodName && ps.Length == 1 && typeof(Object).IsAssignableFrom(ps[0].ParameterType)
                                && (call.objectArgument == null || ps[0].ParameterType.IsInstanceOfType(call.objectArgument)))
                                return m;
                        }
                    return null;
                // Float mode lands here and is called with the event's own arguments; Unity would
                // pass a stored float.
                default: types = EventArgumentTypes; args = eventArgs; break;
            }
            for (var t = call.target.GetType(); t != null; t = t.BaseType)
            {
                var m = t.GetMethod(call.methodName, flags | BindingFlags.DeclaredOnly, null, types, null);
                if (m != null) return m;
            }
            return null;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }
        public void Invoke() { foreach (UnityAction call in InvokePersistent(new object[0])) call(); }
        protected override Type[] EventArgumentTypes { get { return Type.EmptyTypes; } }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in InvokePersistent(new object[] { arg0 })) call(arg0); }
        protected override Type[] EventArgumentTypes { get { return new[] { typeof(T0) }; } }
    }
}
