/*
 * Throws a rigidbody along a ballistic arc toward a target point and stops it on landing,
 * collision or timeout. The Launch event carries the target. Launch derives flight time, starting
 * velocity and gravity from level-scaled settings, FixedUpdate applies that gravity while
 * UseGravity is set, and TrackLifetime watches the flight. Tile hits fire Fizzle and a local
 * Collide fires Destroy; ProjectileAnimator answers both with FinishDestroy, which stops the body
 * and deactivates it.
 */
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
    /// Class Grenade.
    /// </summary>
    public class Grenade : Collidable
    {
        /// <summary>
        /// The ground speed
        /// </summary>
        public float GroundSpeed;

        /// <summary>
        /// The ground speed per level
        /// </summary>
        public float GroundSpeedPerLevel;

        /// <summary>
        /// The maximum ground speed
        /// </summary>
        public float MaxGroundSpeed;

        /// <summary>
        /// The gravity
        /// </summary>
        public float Gravity;

        /// <summary>
        /// The gravity per level
        /// </summary>
        public float GravityPerLevel;

        /// <summary>
        /// The maximum gravity
        /// </summary>
        public float MaxGravity;

        /// <summary>
        /// The minimum flight time
        /// </summary>
        public float MinFlightTime;

        /// <summary>
        /// The minimum flight time per level
        /// </summary>
        public float MinFlightTimePerLevel;

        /// <summary>
        /// The maximum flight time
        /// </summary>
        public float MaxFlightTime;

        /// <summary>
        /// The maximum lifetime
        /// </summary>
        public float MaxLifetime;

        protected Rigidbody Rigidbody;
        protected bool UseGravity;
        protected Vector3 CurrentGravity;

        private static readonly int[] GlobalEventTypes =
        {
            Events.Game.Pause,
        };

        private static readonly int[] EventTypes =
        {
            Events.Projectile.Launch,
            Events.Projectile.Collide,
            Events.Projectile.FinishDestroy,
        };

        protected override void Awake()
        {
            base.Awake();

            Rigidbody = GetComponent<Rigidbody>();
        }

        /// <summary>
        /// Gravity is added by hand each physics step from the level-scaled CurrentGravity. None is
        /// added between Deactivate and the next Launch.
        /// </summary>
        private void FixedUpdate()
        {
            if (UseGravity)
            {
                Rigidbody.AddForce(CurrentGravity);
            }
        }

        public override void SubscribeEvents()
        {
            EventManager.Global.Subscribe(this, GlobalEventTypes);
            LocalEventManager.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.Projectile.Launch:
                    Launch((Vector3)data);
                    break;

                case Events.Projectile.FinishDestroy:
                    FinishDestroy();
                    break;

                case Events.Projectile.Collide:
                    LocalEventManager.Fire(Events.Projectile.Destroy, true);
                    break;
            }
        }

        protected override void OnTriggerEnter(Collider collider)
        {
            if (!Collided)
            {
                OnCollide(collider.GetComponent<Character>());
                OnCollide(collider.GetComponent<Tile>());
            }
        }

        /// <summary>
        /// A tile hit stops the body and freezes it in place. Setting Collided ends TrackLifetime
        /// without its timeout Deactivate, so the Fizzle path finishes the grenade through
        /// FinishDestroy.
        /// </summary>
        protected void OnCollide(Tile tile)
        {
            if (tile != null)
            {
                Collided = true;
                Rigidbody.velocity = Vector3.zero;
                Rigidbody.isKinematic = true;
                LocalEventManager.Fire(Events.Projectile.Fizzle, this);
            }
        }

        private void Launch(Vector3 target)
        {
            var vectorToTarget = target - transform.position;
            var groundDistance = (target - transform.position).Y(0f);
            // Level raises speed up to a cap: GroundSpeed 4 with 0.5 per level at level 2 gives 5,
            // unless MaxGroundSpeed is lower.
            var groundSpeed = Mathf.Min(MaxGroundSpeed, GroundSpeed + (GroundSpeedPerLevel * TileManager.Instance.Level));
            var flightTime = Mathf.Max(0.5f, MinFlightTime + (MinFlightTimePerLevel * TileManager.Instance.Level));
            // Ground distance over ground speed, held between the minimum flight time (never under
            // 0.5 s) and MaxFlightTime. For example, 10 units at speed 5 take 2 s, while 1 unit
            // would take 0.2 s and is raised to the minimum.
            var timeToTarget = Mathf.Clamp(groundDistance.magnitude / groundSpeed, flightTime, MaxFlightTime);
            var groundVelocity = groundDistance / timeToTarget;

            // Held at or above MaxGravity: -10 with -1 per level at level 5 gives -15, which a
            // MaxGravity of -12 lifts to -12.
            CurrentGravity = new Vector3(0f, Mathf.Max(MaxGravity, Gravity + (GravityPerLevel * TileManager.Instance.Level)), 0f);
            // Solves dy = v·t + ½·g·t² for v, so with CurrentGravity as the only vertical
            // acceleration the grenade is at the target's height when timeToTarget ends.
            var verticalVelocity = (vectorToTarget.y - (0.5f * CurrentGravity.y * (timeToTarget * timeToTarget))) / timeToTarget;
            Rigidbody.isKinematic = false;
            Rigidbody.velocity = groundVelocity.Y(verticalVelocity);
            UseGravity = true;

            StartCoroutine(TrackLifetime(timeToTarget));
        }

        /// <summary>
        /// Polls on Wait.Fifth. Once the expected flight time has passed, BelowGround is fired on
        /// each poll until a collision or MaxLifetime ends the loop.
        /// </summary>
        private IEnumerator TrackLifetime(float timeToTarget)
        {
            var startTime = Time.time;
            while (!Collided && (Time.time - startTime < MaxLifetime))
            {
                if (timeToTarget < Time.time - startTime)
                {
                    LocalEventManager.Fire(Events.Projectile.BelowGround);
                }

                yield return Wait.Fifth;
            }

            // After a collision, the Fizzle or Destroy path deactivates the grenade instead.
            if (!Collided)
            {
                Deactivate();
            }
        }

        /// <summary>
        /// Finishes the destroy.
        /// </summary>
        protected void FinishDestroy()
        {
            Rigidbody.velocity = Vector3.zero;
            Rigidbody.isKinematic = true;
            Deactivate();
        }


        public override void Deactivate()
        {
            UseGravity = false;
            base.Deactivate();
        }
    }
}
