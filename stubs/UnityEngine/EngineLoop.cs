// Stand-in only: the engine's player loop, which the host drives one frame at a time. It keeps the
// scene's objects, sends the lifecycle messages in Unity's order and advances Time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>Real seconds that one frame lasts.</summary>
        public const float FrameStep = 1f / 60f;

        private static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<Object, float>> PendingDestroy = new List<KeyValuePair<Object, float>>();

        /// <summary>Exceptions thrown by game code during the loop, which Unity would log and go past.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static int FixedStepCount;

        /// <summary>
        /// Throws every object away and starts the clock, input, prefs, random and the SDK stand-ins
        /// again. On a restart of the program on the same machine, the platform stays and the social
        /// service keeps its scores and achievements. Either way the platform is then the one that
        /// Application.PlatformVariable names, if it names one.
        /// </summary>
        public static void Reset(bool restart = false)
        {
            foreach (var gameObject in Objects.ToArray())
            {
                gameObject._destroyed = true;
                foreach (var component in gameObject._components)
                {
                    component._destroyed = true;
                }
            }
            Objects.Clear();
            Behaviours.Clear();
            PendingDestroy.Clear();
            Errors.Clear();
            Coroutine.StopAllEverywhere();
            SceneManagement.SceneManager.ResetLoading();
            if (restart)
            {
                Social.SignOut();
            }
            else
            {
                Social.ResetState();
                Application.ResetState();
            }
            Application.ReadPlatform();
            Purchasing.UnityPurchasing.ResetState();
            Advertisements.Advertisement.ResetState();
            global::Everyplay.ResetState();
            FixedStepCount = 0;
            Time.ResetClock();
            Input.ResetState();
            PlayerPrefs.Unload();
            Random.InitState(Environment.TickCount);
        }

        public static void Frame()
        {
            Time.BeginFrame(FrameStep);
            SceneManagement.SceneManager.StepLoading();
            Purchasing.UnityPurchasing.Step();
            Advertisements.Advertisement.Step();

            CallStarts();

            while (Time.fixedDeltaTime > 0 && Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.BeginFixedStep();
                FixedStepCount++;
                foreach (var behaviour in Behaviours.ToArray())
                {
                    if (behaviour._started && behaviour.isActiveAndEnabled)
                    {
                        Call(behaviour.Messages.FixedUpdate);
                    }
                }
                Physics.Step(Time.fixedDeltaTime);
                Coroutine.Resume(Coroutine.WaitKind.Fixed);
                Time.EndFixedStep();
            }

            foreach (var behaviour in Behaviours.ToArray())
            {
                if (behaviour.isActiveAndEnabled)
                {
                    CallStart(behaviour);
                    Call(behaviour.Messages.Update);
                }
            }

            Coroutine.Resume(Coroutine.WaitKind.Frame, Coroutine.WaitKind.Seconds, Coroutine.WaitKind.Async);

            foreach (var behaviour in Behaviours.ToArray())
            {
                if (behaviour._started && behaviour.isActiveAndEnabled)
                {
                    Call(behaviour.Messages.LateUpdate);
                }
            }

            Coroutine.Resume(Coroutine.WaitKind.EndOfFrame);

            foreach (var pending in PendingDestroy.ToArray())
            {
                if (pending.Value <= Time.time)
                {
                    PendingDestroy.Remove(pending);
                    if (pending.Key)
                    {
                        DestroyNow(pending.Key);
                    }
                }
            }
            Behaviours.RemoveAll(behaviour => behaviour._destroyed);
            Input.EndFrame();
        }

        public static void SendApplicationFocus(bool focus)
        {
            foreach (var behaviour in Behaviours.ToArray())
            {
                if (behaviour.isActiveAndEnabled && behaviour.Messages.OnApplicationFocus != null)
                {
                    Call(() => behaviour.Messages.OnApplicationFocus(focus));
                }
            }
        }

        public static void SendApplicationPause(bool pause)
        {
            foreach (var behaviour in Behaviours.ToArray())
            {
                if (behaviour.isActiveAndEnabled && behaviour.Messages.OnApplicationPause != null)
                {
                    Call(() => behaviour.Messages.OnApplicationPause(pause));
                }
            }
        }

        /// <summary>Sends OnApplicationQuit to every behaviour, then saves PlayerPrefs as Unity does.</summary>
        public static void SendApplicationQuit()
        {
            foreach (var behaviour in Behaviours.ToArray())
            {
                if (!behaviour._destroyed && behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour.Messages.OnApplicationQuit);
                }
            }
            PlayerPrefs.Save();
        }

        internal static IEnumerable<GameObject> GameObjects()
        {
            return Objects.ToArray();
        }

        internal static void Register(GameObject gameObject)
        {
            Objects.Add(gameObject);
        }

        internal static void ComponentAdded(Component component)
        {
            var behaviour = component as MonoBehaviour;
            if (behaviour == null)
            {
                return;
            }
            Behaviours.Add(behaviour);
            if (component.gameObject._lifecycleActive)
            {
                Activate(behaviour);
            }
        }

        /// <summary>Sends Awake, OnEnable and OnDisable where an object's active state in the hierarchy changed.</summary>
        internal static void RefreshActivation(GameObject gameObject)
        {
            if (gameObject._destroyed)
            {
                return;
            }
            var active = gameObject.activeInHierarchy;
            if (active == gameObject._lifecycleActive)
            {
                return;
            }
            gameObject._lifecycleActive = active;
            foreach (var component in gameObject._components.ToArray())
            {
                var behaviour = component as MonoBehaviour;
                if (behaviour == null || behaviour._destroyed || gameObject._lifecycleActive != active)
                {
                    continue;
                }
                if (active)
                {
                    Activate(behaviour);
                }
                else
                {
                    Deactivate(behaviour);
                }
            }
            foreach (var child in gameObject.transform._children.ToArray())
            {
                RefreshActivation(child.gameObject);
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            var mono = behaviour as MonoBehaviour;
            if (mono == null || !mono._awoken || !mono.gameObject._lifecycleActive)
            {
                return;
            }
            if (mono.enabled && !mono._onEnableCalled)
            {
                mono._onEnableCalled = true;
                Call(mono.Messages.OnEnable);
            }
            else if (!mono.enabled && mono._onEnableCalled)
            {
                mono._onEnableCalled = false;
                Call(mono.Messages.OnDisable);
            }
        }

        private static void Activate(MonoBehaviour behaviour)
        {
            if (!behaviour._awoken)
            {
                behaviour._awoken = true;
                Call(behaviour.Messages.Awake);
            }
            if (behaviour.enabled && !behaviour._onEnableCalled && !behaviour._destroyed && behaviour.gameObject._lifecycleActive)
            {
                behaviour._onEnableCalled = true;
                Call(behaviour.Messages.OnEnable);
            }
        }

        private static void Deactivate(MonoBehaviour behaviour)
        {
            Coroutine.StopAll(behaviour);
            if (behaviour._onEnableCalled)
            {
                behaviour._onEnableCalled = false;
                Call(behaviour.Messages.OnDisable);
            }
        }

        private static void CallStarts()
        {
            foreach (var behaviour in Behaviours.ToArray())
            {
                if (behaviour.isActiveAndEnabled)
                {
                    CallStart(behaviour);
                }
            }
        }

        private static void CallStart(MonoBehaviour behaviour)
        {
            if (behaviour._started || !behaviour._awoken)
            {
                return;
            }
            behaviour._started = true;
            if (behaviour.Messages.StartRoutine != null)
            {
                behaviour.StartCoroutine(behaviour.Messages.StartRoutine());
            }
            else
            {
                Call(behaviour.Messages.Start);
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            var gameObject = obj as GameObject;
            if (gameObject != null)
            {
                if (gameObject.transform._parent != null)
                {
                    gameObject.transform._parent._children.Remove(gameObject.transform);
                    gameObject.transform._parent = null;
                }
                DestroyTree(gameObject);
                return;
            }
            var behaviour = obj as MonoBehaviour;
            if (behaviour != null)
            {
                DestroyBehaviour(behaviour);
                behaviour.gameObject._components.Remove(behaviour);
                return;
            }
            obj._destroyed = true;
        }

        private static void DestroyTree(GameObject gameObject)
        {
            foreach (var child in gameObject.transform._children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            foreach (var component in gameObject._components.ToArray())
            {
                var behaviour = component as MonoBehaviour;
                if (behaviour != null)
                {
                    DestroyBehaviour(behaviour);
                }
                component._destroyed = true;
            }
            gameObject._destroyed = true;
            gameObject._lifecycleActive = false;
            Objects.Remove(gameObject);
        }

        private static void DestroyBehaviour(MonoBehaviour behaviour)
        {
            if (behaviour._destroyed)
            {
                return;
            }
            Deactivate(behaviour);
            if (behaviour._awoken)
            {
                Call(behaviour.Messages.OnDestroy);
            }
            behaviour._destroyed = true;
        }

        internal static void Call(Action message)
        {
            if (message == null)
            {
                return;
            }
            try
            {
                message();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
