/*
 * Plays a chest's opening sequence when its Collectable fires the local Collect event. The
 * sequence is the collect animation, then the open animation with a burst of 100 coin particles,
 * then the looping closed animation. UpdateAnimations looks up the clips by fixed names, and each
 * wait uses the clip's own duration so the steps line up with the clips.
 */
using UnityEngine;
using Isotope.Components.Animator;
using Isotope.Helpers;
using Isotope.Helpers.Enums;

namespace Isotope.Components.Collectables
{
    public class ChestAnimator : BaseAnimator
    {
        public Vector3 ParticleOffset;

        protected Spine.Animation ClosedAnimation;
        protected Spine.Animation CollectAnimation;
        protected Spine.Animation OpenAnimation;

        private static int[] EventTypes = new[]
        {
            Events.Collectable.Collect,
        };

        public override void SubscribeEvents()
        {
            LocalEventManager.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.Collectable.Collect:
                    this.StartCoroutine(this.Collect());
                    break;
            }
        }

        protected override void UpdateAnimations()
        {
            this.ClosedAnimation = this.GetAnimation("ChestClosed");
            this.CollectAnimation = this.GetAnimation("ChestCollect");
            this.OpenAnimation = this.GetAnimation("ChestOpen");
        }

        private System.Collections.IEnumerator Collect()
        {
            this.SetAnimation(this.CollectAnimation, false);
            yield return new WaitForSeconds(this.CollectAnimation.duration);

            this.SetAnimation(this.OpenAnimation, false);
            // One frame passes after switching to the open animation before the particles spawn.
            yield return null;

            this.AnimateParticles(PoolableType.CoinParticle, 100, this.transform.position + this.ParticleOffset);
            yield return new WaitForSeconds(this.OpenAnimation.duration);

            // The chest goes back to its looping closed pose before CollectComplete fires, so a
            // reused chest starts closed.
            this.SetAnimation(this.ClosedAnimation, true);

            // CollectComplete makes the Collectable deactivate, so the chest returns to its
            // pool only after its animation ends.
            LocalEventManager.Fire(Events.Collectable.CollectComplete);
        }
    }
}
