using System.Collections;
using Isotope.Components.Managers;
using Isotope.Components.Pooling;
using Isotope.Helpers;
using UnityEngine;

namespace Isotope.Components.Characters
{
    /// <summary>
    /// The brain of a computer-driven Character on the same object. Spawn drops the character in,
    /// then every jump delay it hops one tile toward the hero while ShouldChase says so, and hands
    /// over to TargetReached when it is close enough. The chase ends when either of them dies; a
    /// game reset returns the enemy to its pool.
    /// </summary>
    public abstract class AIController : Poolable
    {
        private static int[] GlobalEventTypes = new int[]
        {
            Events.Game.Reset
        };

        public float JumpDelay;

        protected WaitForSeconds WaitJumpDelay;

        protected Character Character { get; private set; }

        protected Vector3 TargetPosition { get; private set; }

        protected override void Awake()
        {
            Character = GetComponent<Character>();
            WaitJumpDelay = new WaitForSeconds(JumpDelay);

            base.Awake();
        }

        public override void SubscribeEvents()
        {
            EventManager.Global.Subscribe(this, GlobalEventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.Game.Reset:
                    if (!Pooled)
                    {
                        StopAllCoroutines();
                        Deactivate();
                    }
                    break;
            }
        }

        public virtual void Spawn(Vector3 position)
        {
            Character.ResetCharacter();
            StartCoroutine(Chase(position));
        }

        private IEnumerator Chase(Vector3 position)
        {
            yield return StartCoroutine(Character.Spawn(position));

            while (Character.IsAlive && Player.Local.IsAlive)
            {
                yield return WaitJumpDelay;

                if (!Character.IsAlive || !Player.Local.IsAlive)
                {
                    break;
                }

                TargetPosition = Player.Local.SnapPosition;
                var delta = TargetPosition - Character.SnapPosition;

                if (ShouldChase(delta))
                {
                    yield return StartCoroutine(Character.Jump(Step(delta)));
                }
                else
                {
                    yield return StartCoroutine(TargetReached());
                }
            }
        }

        /// <summary>
        /// One tile along the longer axis of delta, or along the other one when that tile blocks.
        /// </summary>
        private Vector3 Step(Vector3 delta)
        {
            var alongX = new Vector3(Mathf.Sign(delta.x), 0, 0);
            var alongZ = new Vector3(0, 0, Mathf.Sign(delta.z));
            var first = Mathf.Abs(delta.x) >= Mathf.Abs(delta.z) ? alongX : alongZ;
            var second = first == alongX ? alongZ : alongX;
            var otherAxis = first == alongX ? delta.z : delta.x;

            if (Mathf.Abs(otherAxis) >= 0.5f && Tiling.TileManager.Instance.IsPositionBlocking(Character.SnapPosition + first))
            {
                return second;
            }
            return first;
        }

        protected abstract bool ShouldChase(Vector3 delta);

        protected abstract IEnumerator TargetReached();
    }
}
