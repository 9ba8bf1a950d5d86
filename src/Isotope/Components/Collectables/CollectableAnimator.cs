/*
 * Plays a pickup's animations, using clip names set in the inspector, in response to its
 * Collectable's local events. Spawn plays an optional one-shot spawn clip and then the looping
 * idle clip. Collect plays the collect clip, spawns NumParticles coin particles at the offset,
 * optionally plays the complete clip, and finally fires CollectComplete, which deactivates the
 * Collectable.
 */
using UnityEngine;
using System.Collections;
using Isotope.Components.Animator;
using Isotope.Helpers;
using Isotope.Helpers.Enums;

namespace Isotope.Components.Collectables
{
    public class CollectableAnimator : BaseAnimator
    {
        public Vector3 ParticleOffset;
        public int NumParticles;

        public string SpawnAnimationName;
        public string IdleAnimationName;
        public string CollectAnimationName;
        public string CompleteAnimationName;

        protected Spine.Animation SpawnAnimation;
        protected Spine.Animation IdleAnimation;
        protected Spine.Animation CollectAnimation;
        protected Spine.Animation CompleteAnimation;

        private static int[] EventTypes = new[]
        {
            Events.Collectable.Collect,
            Events.Collectable.Spawn,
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
                case Events.Collectable.Spawn:
                    this.Spawn();
                    break;
            }
        }

        protected override void UpdateAnimations()
        {
            // The spawn clip is optional. An empty name leaves SpawnAnimation unset, so Spawn
            // falls back to the idle clip.
            if (!string.IsNullOrEmpty(this.SpawnAnimationName))
            {
                this.SpawnAnimation = this.GetAnimation(this.SpawnAnimationName);
            }

            this.IdleAnimation = this.GetAnimation(this.IdleAnimationName);
            this.CollectAnimation = this.GetAnimation(this.CollectAnimationName);
            this.CompleteAnimation = this.GetAnimation(this.CompleteAnimationName);
        }

        protected void Spawn()
        {
            if (this.SpawnAnimation != null)
            {
                this.SetAnimation(this.SpawnAnimation, false);
                // The idle clip is passed to QueueAnimation with looping on, after the one-shot
                // spawn clip is set.
                this.QueueAnimation(this.IdleAnimation, true);
            }
            else
            {
                this.SetAnimation(this.IdleAnimation, true);
            }
        }

        private IEnumerator Collect()
        {
            this.SetAnimation(this.CollectAnimation, false);
            // The wait uses the clip's own duration, so the particles appear as the collect clip
            // ends.
            yield return new WaitForSeconds(this.CollectAnimation.duration);

            this.AnimateParticles(PoolableType.CoinParticle, this.NumParticles, this.transform.position + this.ParticleOffset);

            // Without a complete clip, CollectComplete fires right after the particles.
            if (this.CompleteAnimation != null)
            {
                this.SetAnimation(this.CompleteAnimation, false);
                yield return new WaitForSeconds(this.CompleteAnimation.duration);
            }

            // Must come last, because the Collectable deactivates on this event.
            LocalEventManager.Fire(Events.Collectable.CollectComplete);
        }
    }
}
