// Stand-in for UnityEngine.SceneManagement and AsyncOperation: a scene is a builder that the host
// registers for a build index. Loading one in Single mode destroys the objects there are now, then
// runs the builder.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static readonly Dictionary<int, KeyValuePair<string, Action>> Builders = new Dictionary<int, KeyValuePair<string, Action>>();
        private static readonly List<KeyValuePair<AsyncOperation, int>> Loading = new List<KeyValuePair<AsyncOperation, int>>();
        private static Scene _active;

        /// <summary>Stand-in only: the builder that makes the scene of this build index.</summary>
        public static void RegisterScene(int sceneBuildIndex, string name, Action builder)
        {
            Builders[sceneBuildIndex] = new KeyValuePair<string, Action>(name, builder);
        }

        public static Scene GetActiveScene()
        {
            return _active;
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // A build index with no registered builder throws KeyNotFoundException here, where
            // Unity logs an error instead.
            var builder = Builders[sceneBuildIndex];
            // Unity finishes LoadScene in the next frame, but this stub destroys the old root
            // objects and runs the builder at once, before the call returns.
            if (mode == LoadSceneMode.Single)
            {
                foreach (var gameObject in EngineLoop.GameObjects())
                {
                    if (gameObject.transform.parent == null && gameObject)
                    {
                        EngineLoop.DestroyNow(gameObject);
                    }
                }
            }
            // This is set in Additive mode too, unlike Unity, where an additively loaded scene
            // does not become the active one.
            _active = new Scene { buildIndex = sceneBuildIndex, name = builder.Key };
            builder.Value();
        }

        /// <summary>Progress climbs over a few frames to 0.9; the next frame loads the scene and reports 1.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!Builders.ContainsKey(sceneBuildIndex))
            {
                throw new ArgumentException("Scene with build index " + sceneBuildIndex + " is not registered");
            }
            var operation = new AsyncOperation();
            Loading.Add(new KeyValuePair<AsyncOperation, int>(operation, sceneBuildIndex * 2 + (int)mode));
            return operation;
        }

        internal static void StepLoading()
        {
            foreach (var load in Loading.ToArray())
            {
                var operation = load.Key;
                if (operation.progress < 0.9f)
                {
                    operation.progress = Math.Min(0.9f, operation.progress + 0.3f);
                }
                else
                {
                    Loading.Remove(load);
                    LoadScene(load.Value / 2, (LoadSceneMode)(load.Value % 2));
                    operation.progress = 1f;
                    operation.isDone = true;
                }
            }
        }

        internal static void ResetLoading()
        {
            Loading.Clear();
        }
    }
}
