using Isotope.Helpers.Enums;
using Spine;
using Spine.Unity;
using UnityEngine;
using Animation = Spine.Animation;

namespace Isotope.Components.Animator
{
    /// <summary>
    /// Base of the Spine animators: it drives the SkeletonAnimation on SkeletonAnimationObject.
    /// Animations play on track 0, set or queued with a speed. Whenever skeleton data is loaded
    /// (on Awake, or swapped by SetSkeletonData) UpdateAnimations looks up the clips again.
    /// </summary>
    public class BaseAnimator : BaseComponent
    {
        public GameObject SkeletonAnimationObject;

        protected SkeletonAnimation SkeletonAnimation;
        protected SkeletonData SkeletonData;
        protected Renderer Renderer;

        protected override void Awake()
        {
            if (SkeletonAnimationObject != null)
            {
                SkeletonAnimation = SkeletonAnimationObject.GetComponent<SkeletonAnimation>();
                Renderer = SkeletonAnimationObject.GetComponent<Renderer>();
                SkeletonAnimation.Initialize(false);
                SkeletonData = SkeletonAnimation.valid ? SkeletonAnimation.skeleton.Data : null;
            }

            base.Awake();

            UpdateAnimations();
        }

        /// <summary>
        /// Looks up the clips this animator plays in the current skeleton data.
        /// </summary>
        protected virtual void UpdateAnimations()
        {
        }

        /// <summary>
        /// The clip of that name, or null when there is no such clip or no skeleton data.
        /// </summary>
        protected Animation GetAnimation(string name)
        {
            if (SkeletonData == null || string.IsNullOrEmpty(name))
            {
                return null;
            }
            return SkeletonData.FindAnimation(name);
        }

        /// <summary>
        /// Plays the clip now; timeScale 2 plays it twice as fast.
        /// </summary>
        protected void SetAnimation(Animation animation, bool loop, float timeScale = 1f)
        {
            SkeletonAnimation.state.SetAnimation(0, animation, loop).TimeScale = timeScale;
        }

        /// <summary>
        /// Plays the clip once the current one ends.
        /// </summary>
        protected void QueueAnimation(Animation animation, bool loop, float timeScale = 1f)
        {
            SkeletonAnimation.state.AddAnimation(0, animation, loop, 0f).TimeScale = timeScale;
        }

        protected void ClearAnimation()
        {
            if (SkeletonAnimation.valid)
            {
                SkeletonAnimation.state.ClearTracks();
            }
        }

        /// <summary>
        /// Loads another skeleton (a fresh one, in the default skin), then looks up the clips.
        /// </summary>
        protected void SetSkeletonData(SkeletonDataAsset skeletonDataAsset)
        {
            SkeletonAnimation.skeletonDataAsset = skeletonDataAsset;
            SkeletonAnimation.Initialize(true);
            SkeletonData = SkeletonAnimation.valid ? SkeletonAnimation.skeleton.Data : null;

            UpdateAnimations();
        }

        /// <summary>
        /// Stops the skeleton and lets its data go, for an object going back to its pool.
        /// </summary>
        protected void PoolSkeleton()
        {
            ClearAnimation();
            SkeletonAnimation.skeletonDataAsset = null;
            SkeletonAnimation.Initialize(true);
            SkeletonData = null;
        }

        protected void Tint(Color color)
        {
            if (SkeletonAnimation.valid)
            {
                var skeleton = SkeletonAnimation.skeleton;
                skeleton.R = color.r;
                skeleton.G = color.g;
                skeleton.B = color.b;
                skeleton.A = color.a;
            }
        }

        /// <summary>
        /// Plays count pooled particles of that type at the position.
        /// </summary>
        protected void AnimateParticles(PoolableType type, int count, Vector3 position)
        {
            for (var i = 0; i < count; i++)
            {
                var particles = ComponentManager.Instance.GetPooledComponent<ParticleAnimator>(type);
                particles.transform.position = position;
                particles.Play();
            }
        }
    }
}
