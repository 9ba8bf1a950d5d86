// Stand-in for Unity's coroutines and yield instructions. A coroutine runs at once up to its first
// yield, then EngineLoop resumes it: null next frame, WaitForSeconds after that much game time,
// WaitForFixedUpdate after the next fixed step, WaitForEndOfFrame at the end of the frame, a
// Coroutine or IEnumerator when it ends, an AsyncOperation when it is done. Deactivating the
// owner's object stops its coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum WaitKind { Frame, Seconds, Fixed, EndOfFrame, Routine, Async }

        private static readonly List<Coroutine> Running = new List<Coroutine>();

        internal readonly MonoBehaviour Owner;
        private readonly IEnumerator _routine;
        private readonly List<Coroutine> _waiters = new List<Coroutine>();
        internal bool Done;
        internal WaitKind Kind;
        private float _resumeAt;
        private int _yieldFrame;
        private int _yieldFixedStep;
        private AsyncOperation _operation;

        private Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            _routine = routine;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(owner, routine);
            Running.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var coroutine in Running.ToArray())
            {
                if (coroutine.Owner == owner && coroutine._routine == routine)
                {
                    coroutine.Stop();
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var coroutine in Running.ToArray())
            {
                if (coroutine.Owner == owner)
                {
                    coroutine.Stop();
                }
            }
        }

        internal static void StopAllEverywhere()
        {
            Running.Clear();
        }

        internal void Stop()
        {
            Done = true;
            Running.Remove(this);
        }

        private void Step()
        {
            while (!Done)
            {
                bool more;
                try
                {
                    more = _routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                if (Done)
                {
                    return;
                }
                if (!more)
                {
                    Finish();
                    return;
                }
                if (!Wait(_routine.Current))
                {
                    return;
                }
            }
        }

        /// <summary>Sets what to wait for; false when there is nothing to wait for and the routine goes on.</summary>
        private bool Wait(object current)
        {
            _yieldFrame = Time.frameCount;
            Kind = WaitKind.Frame;
            switch (current)
            {
                case null:
                    return false;
                case WaitForSeconds seconds:
                    Kind = WaitKind.Seconds;
                    _resumeAt = Time.time + seconds.Seconds;
                    return false;
                case WaitForFixedUpdate _:
                    Kind = WaitKind.Fixed;
                    _yieldFixedStep = EngineLoop.FixedStepCount;
                    return false;
                case WaitForEndOfFrame _:
                    Kind = WaitKind.EndOfFrame;
                    return false;
                case Coroutine other:
                    return WaitFor(other);
                case IEnumerator nested:
                    return WaitFor(Start(Owner, nested));
                case AsyncOperation operation:
                    Kind = WaitKind.Async;
                    _operation = operation;
                    return operation.isDone;
                default:
                    return false;
            }
        }

        private bool WaitFor(Coroutine other)
        {
            if (other == null || other.Done)
            {
                return true;
            }
            Kind = WaitKind.Routine;
            other._waiters.Add(this);
            return false;
        }

        private void Finish()
        {
            Done = true;
            Running.Remove(this);
            foreach (var waiter in _waiters.ToArray())
            {
                if (!waiter.Done)
                {
                    waiter.Step();
                }
            }
            _waiters.Clear();
        }

        private bool Ready(WaitKind kind)
        {
            if (Done || Kind != kind || !Owner.gameObject.activeInHierarchy)
            {
                return false;
            }
            switch (kind)
            {
                case WaitKind.Frame:
                    return Time.frameCount > _yieldFrame;
                case WaitKind.Seconds:
                    return Time.frameCount > _yieldFrame && Time.time >= _resumeAt;
                case WaitKind.Fixed:
                    return EngineLoop.FixedStepCount > _yieldFixedStep;
                case WaitKind.Async:
                    return _operation.isDone;
                default:
                    return true;
            }
        }

        /// <summary>Resumes every coroutine whose wait of one of the given kinds is over.</summary>
        internal static void Resume(params WaitKind[] kinds)
        {
            var ready = new List<Coroutine>();
            foreach (var coroutine in Running)
            {
                foreach (var kind in kinds)
                {
                    if (coroutine.Ready(kind))
                    {
                        ready.Add(coroutine);
                        break;
                    }
                }
            }
            foreach (var coroutine in ready)
            {
                if (!coroutine.Done)
                {
                    coroutine.Step();
                }
            }
        }
    }
}
