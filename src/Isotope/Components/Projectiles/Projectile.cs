using System.Collections;
using Isotope.Components.Characters;
using Isotope.Components.Managers;
using Isotope.Components.Tiling;
using Isotope.Helpers;
using Wait = Isotope.Helpers.Constants.Wait;
using UnityEngine;

namespace Isotope.Components.Projectiles
{
    /// <summary>
    /// Class Projectile.
    /// </summary>
    public class Projectile : Collidable
    {
        /// <summary>
        /// The initial speed
        /// </summary>
        public float Speed;

        /// <summary>
        /// The maximum speed
        /// </summary>
        public float MaxSpeed;

        /// <summary>
        /// The speed per level
        /// </summary>
        public float SpeedPerLevel;

        /// <summary>
        /// The lifetime
        /// </summary>
        public float Lifetime;

        /// <summary>
        /// The lifetime per level
        /// </summary>
        public float LifetimePerLevel;

        /// <summary>
        /// The set lifetime
        /// </summary>
        public float SetLifetime;

        /// <summary>
        /// The fizzle time
        /// </summary>
        public float FizzleTime;

        /// <summary>
        /// The start time
        /// </summary>
        protected float StartTime;

        /// <summary>
        /// The launched
        /// </summary>
        protected bool Launched;

        /// <summary>
        /// The rigidbody
        /// </summary>
        protected Rigidbody Rigidbody;

        /// <summary>
        /// The current total lifetime
        /// </summary>
        protected float CurrentTotalLifetime;

        /// <summary>
        /// The launch coroutine
        /// </summary>
        protected Coroutine LaunchCoroutine;


        /// <summary>
        /// Pausing destroys the projectile without particles and stops its launch.
        /// </summary>
        private static readonly int[] GlobalEventTypes =
        {
            Events.Game.Pause,
        };

        private static readonly int[] EventTypes =
        {
            Events.Projectile.Launch,
            Events.Projectile.FinishDestroy,
        };

        /// <summary>
        /// Gets the time alive.
        /// </summary>
        /// <value>The time alive.</value>
        protected float TimeAlive
        {
            get { return Time.time - StartTime; }
        }

        /// <summary>
        /// Gets the total lifetime.
        /// </summary>
        /// <value>The total lifetime.</value>
        protected float TotalLifetime
        {
            // Boss levels use the fixed SetLifetime; elsewhere lifetime grows with level. Example:
            // 2 + 3 * 0.5 = 3.5s.
            get { return TileManager.Instance.BossLevel ? SetLifetime : Lifetime + (TileManager.Instance.Level * LifetimePerLevel); }
        }

        /// <summary>
        /// Awakes this instance.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            Rigidbody = GetComponent<Rigidbody>();
        }

        /// <summary>
        /// Subscribes the events.
        /// </summary>
        public override void SubscribeEvents()
        {
            EventManager.Global.Subscribe(this, GlobalEventTypes);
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
                    // A second launch before a reset leaves the running flight alone; otherwise any
                    // earlier launch coroutine is stopped first, so only one ever runs.
                    if (!Launched)
                    {
                        CancelLaunch();
                        LaunchCoroutine = StartCoroutine(Launch((Vector3)data));
                    }
                    break;

                case Events.Game.Pause:
                    {
                        // Destroy is fired before the reset, so the animator clears while the
                        // projectile still sits where it was.
                        DestroyProjectile(false);
                        ResetProjectile();
                    }
                    break;

                case Events.Projectile.FinishDestroy:
                    FinishDestroy();
                    break;
            }
        }

        /// <summary>
        /// Activates this instance.
        /// </summary>
        public override void Activate()
        {
            base.Activate();
            
            ResetProjectile();
        }

        /// <summary>
        /// Destroys the projectile.
        /// </summary>
        protected void DestroyProjectile(bool animated)
        {
            LocalEventManager.Fire(Events.Projectile.Destroy, animated);
        }

        /// <summary>
        /// Finishes the destroy.
        /// </summary>
        protected void FinishDestroy()
        {
            ResetProjectile();
            Deactivate();
        }

        protected void ResetProjectile()
        {
            // The collider stays off until Launch, so an idle pooled projectile cannot hit anyone.
            Collider.enabled = false;
            Launched = false;
            Rigidbody.velocity = Vector3.zero;
            CancelLaunch();
        }

        /// <summary>
        /// Invokes when colliding a character.
        /// </summary>
        /// <param name="character">The character.</param>
        protected override void OnCollide(Character character)
        {
            // Hits count only while launched and inside the lifetime taken at launch, and only
            // once.
            if (Launched && TimeAlive < CurrentTotalLifetime && !Collided)
            {
                base.OnCollide(character);
                if (Collided)
                {
                    DestroyProjectile(true);
                }
            }
        }

        protected IEnumerator Launch(Vector3 direction)
        {
            // A second launch before a reset does nothing.
            if (!Launched)
            {
                StartTime = Time.time;
                // Lifetime is fixed at launch, so a level change in flight does not alter it.
                CurrentTotalLifetime = TotalLifetime;
                Collider.enabled = true;
                Launched = true;
                // Speed grows with level up to MaxSpeed; direction is not normalised here, so its
                // length scales the speed.
                var velocity = Mathf.Min(MaxSpeed, Speed + (SpeedPerLevel * TileManager.Instance.Level)) * direction;
                Rigidbody.velocity = velocity;

                while (TimeAlive < CurrentTotalLifetime)
                {
                    yield return Wait.Tenth;
                }

                // When lifetime runs out the projectile fizzles through the animator and is not
                // destroyed by a hit.
                LocalEventManager.Fire(Events.Projectile.Fizzle);
            }
        }

        protected void CancelLaunch()
        {
            if (LaunchCoroutine != null)
            {
                StopCoroutine(LaunchCoroutine);
                LaunchCoroutine = null;
            }
        }
    }
}
