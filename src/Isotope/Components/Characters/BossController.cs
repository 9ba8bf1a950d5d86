/*
 * Decides when a boss stops chasing and attacks, using the range and timing from the same
 * Player.SetBossAsset event that configures Boss. Bosses with a range under 2 attack once the
 * target is within straight-line range. Longer-range bosses attack only when lined up with the
 * target on one axis with no blocking tile in between. The attack runs on the Character, so
 * Character.StopAttack can cancel it.
 */
using System.Collections;
using UnityEngine;
using Isotope.Components.Managers;
using Isotope.Components.Tiling;
using Isotope.Data.Assets;
using Isotope.Helpers;
using Isotope.Helpers.Enums;

namespace Isotope.Components.Characters
{
    public class BossController : AIController
    {
        private static int[] EventTypes = new int[]
        {
            Events.Player.SetBossAsset
        };

        protected BossAsset BossAsset { get; set; }

        public override void SubscribeEvents()
        {
            LocalEventManager.Subscribe(this, EventTypes);

            base.SubscribeEvents();
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.Player.SetBossAsset:
                    SetBossAsset(data as BossAsset);
                    break;
                default:
                    base.OnEvent(eventName, data);
                    break;
            }
        }

        protected void SetBossAsset(BossAsset bossAsset)
        {
            BossAsset = bossAsset;

            JumpDelay = bossAsset.JumpDelay;
            WaitJumpDelay = new WaitForSeconds(JumpDelay);
        }

        /// <summary>
        /// Returns true to keep chasing. For range 4 and delta (0.2, 0, 3.6), x is within 0.5, so
        /// the direction is +z and the distance truncates to 3. Tiles 1 to 3 ahead of SnapPosition
        /// are checked, and if none blocks the method returns false. An off-axis target keeps the
        /// chase. For range 1.5, a delta of (1, 0, 1) has magnitude 1.41, which stops the chase.
        /// </summary>
        protected override bool ShouldChase(Vector3 delta)
        {
            if (BossAsset.AttackRange >= 2)
            {
                Vector3 direction = Vector3.zero;
                int distance = (int)delta.magnitude;

                if (Mathf.Abs(delta.x) < 0.5f && Mathf.Abs(delta.z) <= BossAsset.AttackRange)
                {
                    direction = new Vector3(0, 0, delta.z).normalized;
                }
                else if (Mathf.Abs(delta.z) < 0.5f && Mathf.Abs(delta.x) <= BossAsset.AttackRange)
                {
                    direction = new Vector3(delta.x, 0, 0).normalized;
                }

                if (direction != Vector3.zero)
                {
                    Vector3 origin = Character.SnapPosition;
                    for (int index = 1; index <= distance; index++)
                    {
                        if (TileManager.Instance.IsPositionBlocking(origin + index * direction))
                        {
                            return true;
                        }
                    }

                    return false;
                }

                return true;
            }

            return delta.magnitude > BossAsset.AttackRange;
        }

        protected override IEnumerator TargetReached()
        {
            if (Player.Local.IsAlive)
            {
                // The enumerator is started on Character rather than on this controller because
                // Character.StopAttack stops it there. Yielding on it holds the controller here
                // until the attack finishes.
                Character.RegisterAttack(BossAsset.PreAttackDuration + BossAsset.PostAttackDuration, TargetPosition);
                yield return Character.StartCoroutine(Character.AttackCoroutine);
            }
        }
    }
}
