// Stand-in for UnityEngine.GameObject: a named node holding components, with Unity's active state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's static Find and FindWithTag and its SendMessage family are absent from this stub.
    /// </summary>
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> _components = new List<Component>();
        [NonSerialized] internal bool _activeSelf = true;
        /// <summary>The active state that lifecycle calls were last made for.</summary>
        [NonSerialized] internal bool _lifecycleActive;
        [NonSerialized] private Transform _transform;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            _transform = new Transform();
            Attach(_transform);
            EngineLoop.Register(this);
            _lifecycleActive = activeInHierarchy;
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform { get { return _transform; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get { return !_destroyed && _activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf != value)
            {
                _activeSelf = value;
                EngineLoop.RefreshActivation(this);
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform))
            {
                return _transform;
            }
            if (type == typeof(RectTransform))
            {
                if (!(_transform is RectTransform))
                {
                    ReplaceTransform(new RectTransform());
                }
                return _transform;
            }
            // Unlike Unity's AddComponent, this stub adds no [RequireComponent] dependencies and
            // does not enforce [DisallowMultipleComponent].
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            EngineLoop.ComponentAdded(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component._gameObject = this;
            _components.Add(component);
        }

        private void ReplaceTransform(Transform replacement)
        {
            var old = _transform;
            replacement.CopyTransformFrom(old);
            var parent = old.parent;
            var index = parent != null ? old.GetSiblingIndex() : -1;
            foreach (var child in old._children.ToArray())
            {
                child._parent = replacement;
                replacement._children.Add(child);
            }
            old._children.Clear();
            if (parent != null)
            {
                parent._children[index] = replacement;
                replacement._parent = parent;
            }
            _components[_components.IndexOf(old)] = replacement;
            replacement._gameObject = this;
            old._destroyed = true;
            _transform = replacement;
        }

        public T GetComponent<T>()
        {
            foreach (var component in _components)
            {
                if (component is T match && !component._destroyed)
                {
                    return match;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (var component in _components)
            {
                if (type.IsInstanceOfType(component) && !component._destroyed)
                {
                    return component;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (var component in _components)
            {
                if (component is T match && !component._destroyed)
                {
                    found.Add(match);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        /// <summary>Depth first, this object included; inactive objects only when asked for.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject gameObject, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !gameObject.activeInHierarchy)
            {
                return;
            }
            found.AddRange(gameObject.GetComponents<T>());
            foreach (var child in gameObject.transform._children)
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        /// <summary>
        /// Unlike Unity's GetComponentInParent, which by default looks only at active objects, this
        /// stub walks every parent whether active or not.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var current = _transform; current != null; current = current.parent)
            {
                var found = current.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }
    }
}
