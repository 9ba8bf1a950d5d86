// Stand-in for UnityEngine.Object: identity, destruction (a destroyed object tests false, as in
// Unity) and Instantiate, which clones a whole hierarchy and remaps references inside it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// DestroyImmediate and DontDestroyOnLoad are absent from this stub.
    /// </summary>
    public class Object
    {
        private static int _nextInstanceId = 1;

        [NonSerialized] internal bool _destroyed;
        [NonSerialized] private readonly int _instanceId = _nextInstanceId++;
        [NonSerialized] private string _name = string.Empty;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int GetInstanceID()
        {
            return _instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other) || (other == null && _destroyed);
        }

        public override int GetHashCode()
        {
            return _instanceId;
        }

        /// <summary>Unity's truth test: false for null and for a destroyed object.</summary>
        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o._destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            var aNull = ReferenceEquals(a, null) || a._destroyed;
            var bNull = ReferenceEquals(b, null) || b._destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull && (ReferenceEquals(a, null) || ReferenceEquals(b, null) || ReferenceEquals(a, b));
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        /// <summary>Destruction happens at the end of the frame, or after t seconds of game time.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (obj)
            {
                EngineLoop.ScheduleDestroy(obj, t);
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            var all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>Active, live objects only, as in Unity.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var gameObject in EngineLoop.GameObjects())
            {
                if (!gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (gameObject is T asT)
                {
                    found.Add(asT);
                }
                foreach (var component in gameObject._components)
                {
                    if (component is T match && !component._destroyed)
                    {
                        found.Add(match);
                    }
                }
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            return (T)Cloner.Clone(original, parent, instantiateInWorldSpace, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, true, position, rotation);
        }
    }

    /// <summary>An asset object that lives outside the scene (the game's data classes derive from it).</summary>
    public class ScriptableObject : Object
    {
        /// <summary>
        /// Unity's CreateInstance needs no new() constraint and sends Awake and OnEnable to the new
        /// instance. This stub needs new() and only runs the constructor.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }
}
