/*
 * Drives a projectile's Spine animations, sorting layer and particles from the projectile's local
 * events. Launch records the facing, attaches a launch particle and plays the spawn clip for that
 * direction, then queues the launch clip. Destroy and Fizzle clear the animation, place a destroy
 * or fizzle particle, wait one frame or FizzleDuration, and then fire FinishDestroy so the
 * projectile itself deactivates. Only one pooled ParticleAnimator is held at a time, because every
 * Load method first releases the current one through DestroyParticle. UpdateAnimations fills the
 * direction-keyed clip tables that Launch reads.
 */
using System.Collections;
using System.Collections.Generic;
using Isotope.Components.Animator;
using Isotope.Components.Tiling;
using Isotope.Helpers;
using Spine;
using UnityEngine;

namespace Isotope.Components.Projectiles
{
    /// <summary>
    /// Class ProjectileAnimator.
    /// </summary>
    public class ProjectileAnimator : BaseAnimator
    {
        /// <summary>
        /// The fizzle duration time
        /// </summary>
        public float FizzleDuration;

        /// <summary>
        /// The fizzle attach particle
        /// </summary>
        public bool FizzleAttachParticle;

        /// <summary>
        /// The spawn left animaton
        /// </summary>
        public string SpawnLeftAnimatonName;

        /// <summary>
        /// The launch left animation name
        /// </summary>
        public string LaunchLeftAnimationName;

        /// <summary>
        /// The spawn right animaton name
        /// </summary>
        public string SpawnRightAnimatonName;

        /// <summary>
        /// The launch right animation name
        /// </summary>
        public string LaunchRightAnimationName;

        /// <summary>
        /// The spawn back animaton name
        /// </summary>
        public string SpawnBackAnimatonName;

        /// <summary>
        /// The launch back animation name
        /// </summary>
        public string LaunchBackAnimationName;

        /// <summary>
        /// The spawn forward animaton name
        /// </summary>
        public string SpawnForwardAnimatonName;

        /// <summary>
        /// The launch forward animation name
        /// </summary>
        public string LaunchForwardAnimationName;

        /// <summary>
        /// PoolableType.None in any of these skips that particle.
        /// </summary>
        public Helpers.Enums.PoolableType LaunchParticleType;
        public Helpers.Enums.PoolableType DestroyParticleType;
        public Helpers.Enums.PoolableType FizzleParticleType;

        protected ParticleAnimator ParticleAnimator;
        protected Vector3 Facing;
        protected WaitForSeconds WaitForFizzle;

        /// <summary>
        /// Keyed by the four axis directions and compared with DirectionComparer.Default. Launch
        /// looks up the incoming direction here, so that direction must match one of those keys or
        /// the lookup throws KeyNotFoundException.
        /// </summary>
        protected Dictionary<Vector3, Spine.Animation> SpawnAnimations = new Dictionary<Vector3, Spine.Animation>(4, DirectionComparer.Default);
        protected Dictionary<Vector3, Spine.Animation> LaunchAnimations = new Dictionary<Vector3, Spine.Animation>(4, DirectionComparer.Default);

        /// <summary>
        /// The event types
        /// </summary>
        private static readonly int[] EventTypes = 
        {
            Events.Projectile.Launch,
            Events.Projectile.Destroy,
            Events.Projectile.Fizzle,
            Events.Projectile.BelowGround
        };

        /// <summary>
        /// Gets the particle transform.
        /// </summary>
        /// <value>The particle transform.</value>
        protected Transform ParticleTransform
        {
            // Particles follow the skeleton object when one is set, otherwise this component's own
            // transform.
            get { return SkeletonAnimationObject == null ? transform : SkeletonAnimationObject.transform; }
        }

        protected override void Awake()
        {
            base.Awake();
            // A single WaitForSeconds is built once and reused. With no positive FizzleDuration it
            // stays null and Fizzle waits just one frame.
            if (FizzleDuration > 0f)
            {
                WaitForFizzle = new WaitForSeconds(FizzleDuration);
            }
        }

        /// <summary>
        /// Subscribes the events.
        /// </summary>
        public override void SubscribeEvents()
        {
            LocalEventManager.Subscribe(this, EventTypes);
        }

        /// <summary>
        /// Called when [event].
        /// </summary>
        /// <param name="eventName">Name of the event.</param>
        /// <param name="data">The data.</param>
        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.Projectile.Launch:
                    Launch((Vector3)data);
                    break;

                // Destroy and Fizzle run as coroutines because both wait before firing
                // FinishDestroy.
                case Events.Projectile.Destroy:
                    StartCoroutine(Destroy((bool)data));
                    break;

                case Events.Projectile.Fizzle:
                    StartCoroutine(Fizzle());
                    break;

                case Events.Projectile.BelowGround:
                    // Moves the renderer out of the Character layer it was given at launch.
                    // Grenade fires BelowGround once its expected flight time has passed.
                    Renderer.sortingLayerName = "Default";
                    break;
            }
        }

        /// <summary>
        /// FinishDestroy is one frame after the particle starts, so the owner deactivates only
        /// after the animation is cleared.
        /// </summary>
        protected IEnumerator Destroy(bool particles)
        {
            ClearAnimation();

            // Projectile passes false when the game pauses and true on a character hit, as does
            // Grenade's Collide handler. With false, only the animation is cleared and no destroy
            // particle is placed.
            if (particles)
            {
                LoadDestroyParticle();
            }

            yield return null;
            
            LocalEventManager.Fire(Events.Projectile.FinishDestroy);
        }

        protected void Launch(Vector3 direction)
        {
            Renderer.sortingLayerName = "Character";
            Facing = direction;
            LoadLaunchParticle();

            // An empty SpawnAnimations table means no directional clips were configured. Launch
            // then only sets the layer, the facing and the particle.
            if (SpawnAnimations.Count > 0)
            {
                SetAnimation(SpawnAnimations[Facing], false, 1f);
                QueueAnimation(LaunchAnimations[Facing], true, 1f);
            }
        }

        protected IEnumerator Fizzle()
        {
            ClearAnimation();
            LoadFizzleParticle();
            // Holds the fizzle particle on screen for FizzleDuration before the owner deactivates;
            // otherwise FinishDestroy comes one frame later.
            if (WaitForFizzle != null)
            {
                yield return WaitForFizzle;
            }
            else
            {
                yield return null;
            }
            LocalEventManager.Fire(Events.Projectile.FinishDestroy);
        }

        protected void LoadFizzleParticle()
        {
            DestroyParticle();
            if (FizzleParticleType != Helpers.Enums.PoolableType.None)
            {
                ParticleAnimator = ComponentManager.Instance.GetPooledComponent<ParticleAnimator>(FizzleParticleType);
                ParticleAnimator.transform.localScale = Vector3.one;
                // An attached fizzle is parented at zero offset under ParticleTransform and moves
                // with it. A detached one is placed at the projectile's world position and stays
                // there.
                if (FizzleAttachParticle)
                {
                    ParticleAnimator.transform.SetParent(ParticleTransform);
                    ParticleAnimator.transform.localPosition = Vector3.zero;
                }
                else
                {
                    ParticleAnimator.transform.position = transform.position;
                }
                ParticleAnimator.Play(false);
            }
        }

        protected void LoadDestroyParticle()
        {
            DestroyParticle();
            if (DestroyParticleType != Helpers.Enums.PoolableType.None)
            {
                ParticleAnimator = ComponentManager.Instance.GetPooledComponent<ParticleAnimator>(DestroyParticleType);
                // Placed at ParticleTransform's world position but not parented, so the burst does
                // not move with the projectile.
                ParticleAnimator.transform.position = ParticleTransform.position;
                ParticleAnimator.Play(false);
            }
        }

        protected void LoadLaunchParticle()
        {
            DestroyParticle();
            if (LaunchParticleType != Helpers.Enums.PoolableType.None)
            {
                ParticleAnimator = ComponentManager.Instance.GetPooledComponent<ParticleAnimator>(LaunchParticleType);
                ParticleAnimator.transform.localScale = Vector3.one;
                // Parented at zero offset so the launch particle travels with the projectile. It
                // is released by the next Load call.
                ParticleAnimator.transform.SetParent(ParticleTransform);
                ParticleAnimator.transform.localPosition = Vector3.zero;
            }
        }

        protected void DestroyParticle()
        {
            // Stops emission, deactivates the particle animator and clears the field, so a second
            // call does nothing.
            if (ParticleAnimator != null)
            {
                ParticleAnimator.Particles.Stop();
                ParticleAnimator.Deactivate();
                ParticleAnimator = null;
            }
        }

        /// <summary>
        /// Updates the animations.
        /// </summary>
        protected override void UpdateAnimations()
        {
            SpawnAnimations.Clear();
            // Directional clips are loaded only when a back spawn name is set, and all eight names
            // are then read. Both tables are cleared first, so Add never meets an existing key.
            if (!string.IsNullOrEmpty(SpawnBackAnimatonName))
            {
                SpawnAnimations.Add(Vector3.back, GetAnimation(SpawnBackAnimatonName));
                SpawnAnimations.Add(Vector3.left, GetAnimation(SpawnLeftAnimatonName));
                SpawnAnimations.Add(Vector3.right, GetAnimation(SpawnRightAnimatonName));
                SpawnAnimations.Add(Vector3.forward, GetAnimation(SpawnForwardAnimatonName));

                LaunchAnimations.Clear();
                LaunchAnimations.Add(Vector3.back, GetAnimation(LaunchBackAnimationName));
                LaunchAnimations.Add(Vector3.left, GetAnimation(LaunchLeftAnimationName));
                LaunchAnimations.Add(Vector3.right, GetAnimation(LaunchRightAnimationName));
                LaunchAnimations.Add(Vector3.forward, GetAnimation(LaunchForwardAnimationName));
            }
        }
    }
}
