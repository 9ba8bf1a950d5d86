using System;
using UnityEngine;

namespace IsotopeHost
{
    /// <summary>
    /// Makes scene objects the way Unity loads them: every root is built inactive with its
    /// inspector values set, then the roots are activated in order, which sends Awake and OnEnable.
    /// </summary>
    public class SceneBuilder
    {
        private readonly System.Collections.Generic.List<GameObject> _roots = new System.Collections.Generic.List<GameObject>();

        /// <summary>A root object, inactive until Activate.</summary>
        public GameObject Root(string name)
        {
            var gameObject = new GameObject(name);
            gameObject.SetActive(false);
            _roots.Add(gameObject);
            return gameObject;
        }

        /// <summary>A root object with a RectTransform, for the UI.</summary>
        public GameObject UIRoot(string name)
        {
            var gameObject = Root(name);
            gameObject.AddComponent<RectTransform>();
            return gameObject;
        }

        /// <summary>A child object; with ui it gets a RectTransform.</summary>
        public static GameObject Child(GameObject parent, string name, bool ui = false)
        {
            var gameObject = new GameObject(name);
            if (ui)
            {
                gameObject.AddComponent<RectTransform>();
            }
            gameObject.transform.SetParent(parent.transform, false);
            return gameObject;
        }

        /// <summary>Adds a component and sets its inspector values before it wakes.</summary>
        public static T Add<T>(GameObject gameObject, Action<T> setup = null) where T : Component
        {
            var component = gameObject.AddComponent<T>();
            if (setup != null)
            {
                setup(component);
            }
            return component;
        }

        public void Activate()
        {
            foreach (var root in _roots)
            {
                root.SetActive(true);
            }
        }
    }
}
