/*
 * Builds a firefly's look from the FireFlyAsset sent with the local SetFireFlyAsset event:
 * skeleton data, skin, a looping activate animation, an attached pooled particle effect and a
 * one-off burst. On the local Destroy event it pools the skeleton, releases the attached particles
 * and plays the asset's destroy particle at the firefly's position.
 */
using UnityEngine;
using Isotope.Components.Animator;
using Isotope.Data.Assets;
using Isotope.Helpers;
using Isotope.Helpers.Enums;

namespace Isotope.Components.Collectables 
{
    public class FireFlyAnimator : BaseAnimator
    {
        /// <summary>
        /// Looping particle effect parented under the skeleton object, or null. It is released
        /// before any replacement, so only one is attached at a time.
        /// </summary>
        protected ParticleAnimator Particles;
        protected FireFlyAsset FireFlyAsset;

        private static int[] EventTypes = new[]
        {
            Events.FireFly.SetFireFlyAsset,
            Events.FireFly.Destroy,
        };

        public override void SubscribeEvents()
        {
            LocalEventManager.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.FireFly.SetFireFlyAsset:
                    this.SetFireFlyAsset(data as FireFlyAsset);
                    break;
                case Events.FireFly.Destroy:
                    this.Destroy();
                    break;
            }
        }

        /// <summary>
        /// Needs FireFlyAsset from an earlier SetFireFlyAsset call, because the destroy particle
        /// type comes from it.
        /// </summary>
        protected void Destroy()
        {
            this.PoolSkeleton();

            if (this.Particles != null)
            {
                this.Particles.Deactivate();
                this.Particles = null;
            }

            var particles = ComponentManager.Instance.GetPooledComponent<ParticleAnimator>(this.FireFlyAsset.DestroyParticle);
            particles.transform.position = this.transform.position;
            particles.Play();
        }

        protected void SetFireFlyAsset(FireFlyAsset fireflyAsset)
        {
            this.FireFlyAsset = fireflyAsset;

            this.SetSkeletonData(this.FireFlyAsset.Sprite);
            this.SkeletonAnimation.skeleton.SetSkin(this.FireFlyAsset.Skin);
            this.SetAnimation(this.GetAnimation(this.FireFlyAsset.ActivateAnimation), true);

            if (this.Particles != null)
            {
                this.Particles.Deactivate();
                this.Particles = null;
            }

            this.Particles = ComponentManager.Instance.GetPooledComponent<ParticleAnimator>(this.FireFlyAsset.ActiveParticle);
            this.Particles.transform.localScale = Vector3.one;
            // SetParent is called without the worldPositionStays argument, so the world pose is
            // kept during the change. localPosition is then zeroed to place the effect on the
            // skeleton.
            this.Particles.transform.SetParent(this.SkeletonAnimationObject.transform);
            this.Particles.transform.localPosition = Vector3.zero;

            // The same DestroyParticle burst also plays when the firefly appears, at the
            // skeleton's world position.
            var particles = ComponentManager.Instance.GetPooledComponent<ParticleAnimator>(this.FireFlyAsset.DestroyParticle);
            particles.transform.position = this.SkeletonAnimationObject.transform.position;
            particles.Play();
        }
    }
}
