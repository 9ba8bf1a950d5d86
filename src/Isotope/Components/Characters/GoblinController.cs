/*
 * AI controller for the goblin. Spawn sets jump duration and jump delay from the current level,
 * the goblin keeps chasing while it is more than one unit from its target, and on arrival it
 * attacks once and then deactivates the controller.
 */
using System.Collections;

using UnityEngine;
using Isotope.Components.Tiling;
using Isotope.Components.Managers;

namespace Isotope.Components.Characters
{
    public class GoblinController : AIController
    {
        public float MaxJumpDuration;
        public float MinJumpDuration;
        public float JumpDurationPerLevel;

        public float MaxJumpDelay;
        public float MinJumpDelay;
        public float JumpDelayPerLevel;
        
        public override void Spawn(Vector3 position)
        {
            // Both values drop linearly with TileManager.Level down to a floor, and both are set
            // before base.Spawn. With MaxJumpDuration 0.5, JumpDurationPerLevel 0.05 and
            // MinJumpDuration 0.2, level 4 gives 0.3 and level 8 gives 0.2.
            Character.JumpDuration = Mathf.Max(MinJumpDuration, MaxJumpDuration - (TileManager.Instance.Level * JumpDurationPerLevel));
            WaitJumpDelay = new WaitForSeconds(Mathf.Max(MinJumpDelay, MaxJumpDelay - (TileManager.Instance.Level * JumpDelayPerLevel)));

            base.Spawn(position);
        }

        protected override IEnumerator TargetReached()
        {
            Character.RegisterAttack(1f, TargetPosition);

            // This waits for Character.AttackCoroutine, so the controller deactivates only after
            // the attack has finished.
            yield return Character.StartCoroutine(Character.AttackCoroutine);

            Deactivate();
        }

        protected override bool ShouldChase(Vector3 delta)
        {
            // A tile directly beside the target, at distance 1, stops the chase; a diagonal tile,
            // at about 1.41, does not.
            return delta.magnitude > 1;
        }
    }
}
