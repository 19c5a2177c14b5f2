// Stand-in for Unity's editor API UnityEditor.Events.UnityEventTools: inspector wiring of persistent listeners.
using System;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
        {
            Add(unityEvent, call, PersistentListenerMode.Void, c => { });
        }

        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call)
        {
            Add(unityEvent, call, PersistentListenerMode.EventDefined, c => { });
        }

        public static void AddIntPersistentListener(UnityEventBase unityEvent, UnityAction<int> call, int argument)
        {
            Add(unityEvent, call, PersistentListenerMode.Int, c => c.intArgument = argument);
        }

        public static void AddStringPersistentListener(UnityEventBase unityEvent, UnityAction<string> call, string argument)
        {
            Add(unityEvent, call, PersistentListenerMode.String, c => c.stringArgument = argument);
        }

        public static void AddBoolPersistentListener(UnityEventBase unityEvent, UnityAction<bool> call, bool argument)
        {
            Add(unityEvent, call, PersistentListenerMode.Bool, c => c.boolArgument = argument);
        }

        public static void AddObjectPersistentListener<T>(UnityEventBase unityEvent, UnityAction<T> call, T argument) where T : Object
        {
            Add(unityEvent, call, PersistentListenerMode.Object, c => c.objectArgument = argument);
        }

        private static void Add(UnityEventBase unityEvent, Delegate call, PersistentListenerMode mode, Action<PersistentCall> setArgument)
        {
            // Only the target is checked here, so any method on a UnityEngine.Object is stored by
            // name; Unity's registration also rejects a method it cannot find on the target with
            // the matching argument type.
            var target = call.Target as Object;
            if (target == null)
                throw new ArgumentException(string.Format("Could not register callback {0} on {1}. The class {2} does not derive from UnityEngine.Object",
                    call.Method.Name, unityEvent, call.Method.DeclaringType));
            var persistent = new PersistentCall { target = target, methodName = call.Method.Name, mode = (int)mode };
            setArgument(persistent);
            unityEvent.AddPersistentCall(persistent);
        }
    }
}
