/*
 * Plays a ghost's tombstone Spine clips in answer to the ghost's local events. SetGhostData starts
 * the idle clip, Explode plays the explode clip scaled by a given duration, and Laugh plays the
 * happy clip. UpdateAnimations caches the three clips by name.
 */
using Isotope.Components.Animator;
using Isotope.Helpers;
using Spine;

namespace Isotope.Components.Social
{
    /// <summary>
    /// Class GhostAnimator.
    /// </summary>
    public class GhostAnimator : BaseAnimator
    {
        protected Animation IdleAnimation;
        protected Animation ExplodeAnimation;
        protected Animation LaughAnimation;

        private static readonly int[] EventTypes = 
        {
            Events.Ghost.SetGhostData,
            Events.Ghost.Explode,
            Events.Ghost.Laugh
        };

        public override void SubscribeEvents()
        {
            LocalEventManager.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.Ghost.SetGhostData:
                    Idle();
                    break;

                case Events.Ghost.Explode:
                    Explode((float) data);
                    break;

                case Events.Ghost.Laugh:
                    Laugh();
                    break;
            }
        }

        /// <summary>
        /// Idles this instance.
        /// </summary>
        protected void Idle()
        {
            SetAnimation(IdleAnimation, true, 1f);
        }

        /// <summary>
        /// Explodes the specified duration.
        /// </summary>
        /// <param name="duration">The duration.</param>
        protected void Explode(float duration)
        {
            // Passes the clip length divided by the requested duration. A 2 s clip with Ghost's
            // ExplodeDuration of 0.5 s gives 4, the ratio that would fit the whole clip into the
            // time Ghost waits before deactivating.
            SetAnimation(ExplodeAnimation, false, ExplodeAnimation.duration / duration);
        }

        protected void Laugh()
        {
            SetAnimation(LaughAnimation, true, 1f);
        }

        /// <summary>
        /// Updates the animations.
        /// </summary>
        protected override void UpdateAnimations()
        {
            // Clip names are fixed here rather than set per instance.
            IdleAnimation = GetAnimation("TombstoneIdle");
            ExplodeAnimation = GetAnimation("TombstoneExplode");
            LaughAnimation = GetAnimation("TombstoneHappy");
        }
    }
}
