// Stand-in for Unity's physics (Physics, Rigidbody, Collider, BoxCollider), plain.
// EngineLoop calls Physics.Step after FixedUpdate in each fixed step: a Rigidbody that is not
// kinematic takes gravity (when useGravity) and the forces added to it (mass 1), then moves by its
// velocity. Then two enabled colliders on active objects, at least one with a Rigidbody, that start
// to overlap send OnTriggerEnter(Collider) to the behaviours of both objects, disabled ones too, as
// in Unity. Overlap is tested on world-space boxes aligned to the axes; bodies do not
// push each other, and isTrigger is kept as data.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        /// <summary>Pairs of colliders that overlapped at the last step, by their instance ids.</summary>
        private static HashSet<long> _touching = new HashSet<long>();

        internal static void Step(float step)
        {
            var colliders = new List<Collider>();
            foreach (var gameObject in EngineLoop.GameObjects())
            {
                if (!gameObject.activeInHierarchy)
                {
                    continue;
                }
                foreach (var component in gameObject._components.ToArray())
                {
                    var body = component as Rigidbody;
                    if (body != null && !body._destroyed)
                    {
                        body.Move(step);
                    }
                    var collider = component as Collider;
                    if (collider != null && !collider._destroyed && collider.enabled)
                    {
                        colliders.Add(collider);
                    }
                }
            }

            var bodies = colliders.ConvertAll(collider => collider.attachedRigidbody);
            var touching = new HashSet<long>();
            var entered = new List<KeyValuePair<Collider, Collider>>();
            for (var i = 0; i < colliders.Count; i++)
            {
                if (bodies[i] == null)
                {
                    continue;
                }
                var mover = colliders[i];
                for (var j = 0; j < colliders.Count; j++)
                {
                    var other = colliders[j];
                    if (i == j || bodies[j] == bodies[i] || !Overlap(mover, other))
                    {
                        continue;
                    }
                    var low = Math.Min(mover.GetInstanceID(), other.GetInstanceID());
                    var high = Math.Max(mover.GetInstanceID(), other.GetInstanceID());
                    var key = ((long)low << 32) | (uint)high;
                    if (touching.Add(key) && !_touching.Contains(key))
                    {
                        entered.Add(new KeyValuePair<Collider, Collider>(mover, other));
                    }
                }
            }
            _touching = touching;

            foreach (var pair in entered)
            {
                SendTriggerEnter(pair.Key, pair.Value);
                SendTriggerEnter(pair.Value, pair.Key);
            }
        }

        private static void SendTriggerEnter(Collider target, Collider other)
        {
            foreach (var behaviour in target.gameObject.GetComponents<MonoBehaviour>())
            {
                var method = behaviour.Messages.OnTriggerEnter;
                if (method != null)
                {
                    EngineLoop.Call(() => Invoke(method, behaviour, other));
                }
            }
        }

        private static void Invoke(MethodInfo method, MonoBehaviour behaviour, Collider other)
        {
            try
            {
                method.Invoke(behaviour, new object[] { other });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        private static bool Overlap(Collider a, Collider b)
        {
            Vector3 min, max;
            Vector3 otherMin, otherMax;
            a.GetBox(out min, out max);
            b.GetBox(out otherMin, out otherMax);
            return min.x < otherMax.x && otherMin.x < max.x && min.y < otherMax.y && otherMin.y < max.y && min.z < otherMax.z && otherMin.z < max.z;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;

        [NonSerialized] private Vector3 _force;

        /// <summary>A force that acts through the next fixed step (the body's mass is 1).</summary>
        public void AddForce(Vector3 force)
        {
            _force += force;
        }

        internal void Move(float step)
        {
            var force = _force;
            _force = Vector3.zero;
            if (isKinematic)
            {
                return;
            }
            if (useGravity)
            {
                force += Physics.gravity;
            }
            velocity += force * step;
            transform.position += velocity * step;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>The Rigidbody on this object or the nearest parent that has one.</summary>
        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        /// <summary>The world-space box, aligned to the axes, that holds the collider.</summary>
        internal virtual void GetBox(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        /// <summary>Around the box's eight corners in world space, so a rotated box is held whole.</summary>
        internal override void GetBox(out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            for (var i = 0; i < 8; i++)
            {
                var corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1f : 1f, (i & 2) == 0 ? -1f : 1f, (i & 4) == 0 ? -1f : 1f));
                var point = transform.TransformPoint(corner);
                min = new Vector3(Math.Min(min.x, point.x), Math.Min(min.y, point.y), Math.Min(min.z, point.z));
                max = new Vector3(Math.Max(max.x, point.x), Math.Max(max.y, point.y), Math.Max(max.z, point.z));
            }
        }
    }
}
