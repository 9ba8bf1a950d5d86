// Stand-in for UnityEngine.MonoBehaviour: Unity's magic methods (Awake, OnEnable, Start, Update,
// LateUpdate, FixedUpdate, OnDisable, OnDestroy, application messages) are found by reflection,
// private and protected ones included, and called by EngineLoop in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Invoke, InvokeRepeating and CancelInvoke, and the string overloads of StartCoroutine
    /// and StopCoroutine, are absent from this stub.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool _awoken;
        [NonSerialized] internal bool _started;
        [NonSerialized] internal bool _onEnableCalled;
        [NonSerialized] private MessageSet _messages;

        internal MessageSet Messages
        {
            get { return _messages ?? (_messages = MessageSet.For(this)); }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutine.Start(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutine.Stop(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.Owner == this)
            {
                routine.Stop();
            }
        }

        public void StopAllCoroutines()
        {
            Coroutine.StopAll(this);
        }
    }

    /// <summary>The magic methods one behaviour has, bound to it.</summary>
    internal sealed class MessageSet
    {
        private static readonly Dictionary<Type, MethodInfo[]> Cache = new Dictionary<Type, MethodInfo[]>();

        /// <summary>
        /// Only these messages are looked up. Any other Unity message, such as OnGUI, OnValidate,
        /// OnTriggerExit or the collision messages, is never found or called in this stub.
        /// </summary>
        internal static readonly string[] Names =
        {
            "Awake", "OnEnable", "Start", "Update", "LateUpdate", "FixedUpdate", "OnDisable", "OnDestroy",
            "OnApplicationQuit", "OnApplicationFocus", "OnApplicationPause", "OnTriggerEnter"
        };

        public Action Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy, OnApplicationQuit;
        public Action<bool> OnApplicationFocus, OnApplicationPause;
        public MethodInfo OnTriggerEnter;
        public Func<IEnumerator> StartRoutine;

        public static MessageSet For(MonoBehaviour behaviour)
        {
            var methods = Find(behaviour.GetType());
            var set = new MessageSet();
            set.Awake = Bind(behaviour, methods[0]);
            set.OnEnable = Bind(behaviour, methods[1]);
            if (methods[2] != null && methods[2].ReturnType == typeof(IEnumerator))
            {
                set.StartRoutine = (Func<IEnumerator>)methods[2].CreateDelegate(typeof(Func<IEnumerator>), behaviour);
            }
            else
            {
                set.Start = Bind(behaviour, methods[2]);
            }
            set.Update = Bind(behaviour, methods[3]);
            set.LateUpdate = Bind(behaviour, methods[4]);
            set.FixedUpdate = Bind(behaviour, methods[5]);
            set.OnDisable = Bind(behaviour, methods[6]);
            set.OnDestroy = Bind(behaviour, methods[7]);
            set.OnApplicationQuit = Bind(behaviour, methods[8]);
            if (methods[9] != null)
            {
                set.OnApplicationFocus = (Action<bool>)methods[9].CreateDelegate(typeof(Action<bool>), behaviour);
            }
            if (methods[10] != null)
            {
                set.OnApplicationPause = (Action<bool>)methods[10].CreateDelegate(typeof(Action<bool>), behaviour);
            }
            set.OnTriggerEnter = methods[11];
            return set;
        }

        private static Action Bind(MonoBehaviour behaviour, MethodInfo method)
        {
            if (method == null)
            {
                return null;
            }
            if (method.ReturnType != typeof(void))
            {
                return () => method.Invoke(behaviour, null);
            }
            return (Action)method.CreateDelegate(typeof(Action), behaviour);
        }

        private static MethodInfo[] Find(Type type)
        {
            MethodInfo[] found;
            if (Cache.TryGetValue(type, out found))
            {
                return found;
            }
            found = new MethodInfo[Names.Length];
            for (var i = 0; i < Names.Length; i++)
            {
                for (var current = type; current != null && current != typeof(MonoBehaviour) && found[i] == null; current = current.BaseType)
                {
                    foreach (var method in current.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (method.Name == Names[i] && !method.IsAbstract && Fits(i, method.GetParameters()))
                        {
                            found[i] = method;
                            break;
                        }
                    }
                }
            }
            Cache[type] = found;
            return found;
        }

        private static bool Fits(int index, ParameterInfo[] parameters)
        {
            switch (Names[index])
            {
                case "OnApplicationFocus":
                case "OnApplicationPause":
                    return parameters.Length == 1 && parameters[0].ParameterType == typeof(bool);
                case "OnTriggerEnter":
                    return parameters.Length == 1;
                default:
                    return parameters.Length == 0;
            }
        }
    }
}
