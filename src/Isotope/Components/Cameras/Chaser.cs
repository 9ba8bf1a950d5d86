/*
 * Moves this object after Target on the ground plane in a coroutine that steps once per fixed
 * update. Each step aims for a velocity capped so the object can still stop at the chase point,
 * then limits how much that velocity may change. A TiltToPoint event pulls the chase point toward
 * a given point and switches to the tilt speed and acceleration limits until ResetTilt or Load.
 * Other events place the object at fixed spots, lerp it to a snap point, or start and stop the
 * chase. ChaseCoroutine keeps at most one chase loop running through this component.
 */
namespace Isotope.Components.Cameras
{
    using System;
    using System.Collections;
    using Helpers;
    using Managers;
    using UnityEngine;

    public class Chaser : BaseComponent
    {
        #region public variables

        public GameObject Target;
        public float MaxSpeed;
        public float Acceleration;
        public float MaxTiltSpeed;
        public float TiltAcceleration;
        public float MaxTiltOffset;
        public float OverTiltOffset;
        /// <summary>
        /// Velocity in units per second, added at 0.02 per step. StopChase does not reset it, so a
        /// resumed chase starts from the old velocity.
        /// </summary>
        private Vector3 _velocity;

        #endregion

        /// <summary>
        /// Handle to the running ChaseTarget loop, so StopChase can end it before a new one starts.
        /// </summary>
        private Coroutine ChaseCoroutine;
        private bool ShouldTiltToPoint;
        private Vector3 TiltPoint;
        /// <summary>
        /// One instance, reused by every chase step.
        /// </summary>
        private WaitForFixedUpdate WaitForFixedUpdate = new WaitForFixedUpdate();

        #region private static variables

        private static int[] EventTypes = {
            Events.Game.Reset,
            Events.Camera.SnapTo,
            Events.Game.Load,
            Events.Game.Start,
            Events.Game.Continue,
            Events.Camera.ResumeChase,
            Events.Camera.TiltToPoint,
            Events.Camera.ResetTilt
        };

        #endregion

        #region public overridden methods

        public override void SubscribeEvents()
        {
            EventManager.Global.Subscribe(this, EventTypes);
        }

        protected override void Awake()
        {
            base.Awake();
            // Tutorial runs start from a fixed position instead of the scene's.
            if (LocalDataHelper.Tutorial)
                transform.position = new Vector3(1.5f, 0f, -6.5f);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.Game.Reset:
                    StopChase();
                    break;
                case Events.Game.Load:
                    // Puts the object at a fixed spot and drops any tilt. A running chase is not
                    // stopped here.
                    transform.position = new Vector3(2.5f, 0f, -0.5f);
                    ShouldTiltToPoint = false;
                    break;
                case Events.Game.Continue:
                    transform.position = Helpers.Constants.Tiles.StartAnchorPoint;
                    EventManager.Global.Fire(Events.Camera.ZoomTo, Helpers.Constants.Camera.ZoomOut);
                    break;
                case Events.Camera.ResumeChase:
                // Stopping first keeps two chase loops from running together.
                case Events.Game.Start:
                    StopChase();
                    ChaseCoroutine = StartCoroutine(ChaseTarget());
                    break;
                case Events.Camera.SnapTo:
                    // The chase stays off after the snap until Start or ResumeChase.
                    StopChase();
                    StartCoroutine(SnapTo((Vector3)data));
                    break;
                case Events.Camera.ResetTilt:
                    ShouldTiltToPoint = false;
                    break;
                case Events.Camera.TiltToPoint:
                    ShouldTiltToPoint = true;
                    TiltPoint = (Vector3)data;
                    break;
            }
        }

        protected void StopChase()
        {
            if (ChaseCoroutine != null)
            {
                StopCoroutine(ChaseCoroutine);
                ChaseCoroutine = null;
            }
        }

        protected IEnumerator SnapTo(Vector3 target)
        {
            float time = 0f;
            Vector3 start = transform.position;
            // Vector3.Lerp clamps its fraction to 1, so the last frame lands exactly on target.
            while (time < Helpers.Constants.Camera.SnapDuration)
            {
                time += Time.deltaTime;
                transform.position = Vector3.Lerp(start, target, time / Helpers.Constants.Camera.SnapDuration);
                yield return null;
            }
        }

        protected IEnumerator ChaseTarget()
        {
            // The loop ends by itself once Target is destroyed or cleared.
            while (Target != null)
            {
                Vector3 targetPosition = Target.transform.position.Y(0);
                Vector3 tiltOffset = Vector3.zero;
                if (ShouldTiltToPoint)
                {
                    Vector3 tiltVector = TiltPoint - targetPosition;
                    // Tilt grows with distance to TiltPoint times TiltFactor up to MaxTiltOffset,
                    // then fades back to 0 over OverTiltOffset more. For example, with
                    // MaxTiltOffset 2 and OverTiltOffset 4, a magnitude of 4 gives Lerp(2, 0, 0.5)
                    // = 1, and 6 or more gives 0.
                    float tiltMagnitude = Math.Abs(tiltVector.magnitude) * Helpers.Constants.Camera.TiltFactor;
                    float maxTiltOffset = Mathf.Min(MaxTiltOffset, tiltMagnitude);
                    if (tiltMagnitude > MaxTiltOffset)
                    {
                        maxTiltOffset = Mathf.Lerp(MaxTiltOffset, 0f, (tiltMagnitude - MaxTiltOffset) / OverTiltOffset);
                    }
                    tiltOffset = maxTiltOffset * tiltVector.normalized;
                }
                Vector3 chasePosition = targetPosition + tiltOffset;
                // Passing through Y(0) keeps vertical offset out of the chase, so only horizontal
                // distance drives it.
                Vector3 direction = (chasePosition - transform.position).Y(0);
                Vector3 requiredVelocity = Vector3.zero;
                // direction / 0.02 is the velocity that would close the gap in one step. The
                // stopping cap lowers it to a speed from which the object can still halt within
                // the remaining distance.
                Vector3 targetVelocity = ApplyStoppingCap(direction / 0.02f, direction);
                // The velocity may change by at most the acceleration times 0.02 per step.
                requiredVelocity = ApplyAccelerationCap(targetVelocity - _velocity);
                _velocity += requiredVelocity;
                // Integrates with a fixed 0.02 step rather than the frame time.
                transform.position += _velocity * 0.02f;
                yield return WaitForFixedUpdate;
            }
        }

        private float MaxStoppingSpeed(float distance)
        {
            // Stopping speed is sqrt(2 · acceleration · distance), capped at the max speed:
            // acceleration 10 and distance 5 give 10. Tilt mode swaps in the tilt limits.
            return Mathf.Min(ShouldTiltToPoint ? MaxTiltSpeed : MaxSpeed, Mathf.Sqrt(Mathf.Abs(2 * (ShouldTiltToPoint ? TiltAcceleration : Acceleration) * distance)));
        }

        private Vector3 ApplyAccelerationCap(Vector3 velocity)
        {
            float cap = (ShouldTiltToPoint ? TiltAcceleration : Acceleration) * 0.02f;
            // Magnitude is never negative, so only the upper bound matters. The result keeps the
            // direction with length at most cap, and a zero vector stays zero.
            return Mathf.Clamp(velocity.magnitude, -cap, cap) * velocity.normalized;
        }

        private Vector3 ApplyStoppingCap(Vector3 velocity, Vector3 distance)
        {
            float cap = MaxStoppingSpeed(distance.magnitude);
            return Mathf.Clamp(velocity.magnitude, -cap, cap) * velocity.normalized;
        }

        #endregion
    }
}
