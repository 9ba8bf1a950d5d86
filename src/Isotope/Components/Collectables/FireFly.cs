/*
 * Pickup that wanders on the ground plane once its FireFlyAsset arrives through the local
 * SetFireFlyAsset event. Wander sets the Rigidbody velocity to a randomly chosen horizontal
 * direction every DirectionDuration seconds, until the firefly is collected or its asset's
 * Lifetime runs out. Running out of lifetime, or a global Defeat, calls Destroy, which fires the
 * local Destroy event for the animator and deactivates the firefly. Collecting it clears the
 * FireFlyHint flag, so the Power Up hint stops appearing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Isotope.Components.Managers;
using Isotope.Data.Assets;
using Isotope.Helpers;
using Wait = Isotope.Helpers.Constants.Wait;

namespace Isotope.Components.Collectables
{
	public class FireFly : Collectable
	{
        public FireFlyAsset FireFlyAsset { get; protected set; }

        public float Speed;
        public float DirectionDuration;

        protected Rigidbody Rigidbody;

        private static int[] EventTypes = new[]
        {
            Events.FireFly.SetFireFlyAsset,
        };

        private static int[] GlobalEventTypes = new[]
        {
            Events.Game.Defeat,
        };

        /// <summary>
        /// Four horizontal unit directions. Speed scales whichever one is picked, so this code
        /// never gives the firefly vertical velocity.
        /// </summary>
        private List<Vector3> _directions = new List<Vector3>(){ Vector3.left, Vector3.forward, Vector3.right, Vector3.back };

        protected override void Awake()
        {
            this.Rigidbody = this.GetComponent<Rigidbody>();
            base.Awake();
        }

        public override void SubscribeEvents()
        {
            LocalEventManager.Subscribe(this, EventTypes);
            // Defeat is subscribed on the global manager, so it reaches the firefly without any
            // local event.
            EventManager.Global.Subscribe(this, GlobalEventTypes);
        }

        protected override void OnCollect()
        {
            // Cleared before the base collect, so later activations no longer show the hint.
            LocalDataHelper.FireFlyHint = false;

            base.OnCollect();
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.FireFly.SetFireFlyAsset:
                    this.SetFireFlyAsset(data as FireFlyAsset);
                    break;
                case Events.Game.Defeat:
                    this.Destroy();
                    break;
            }
        }

        protected void SetFireFlyAsset(FireFlyAsset fireFlyAsset)
        {
            this.FireFlyAsset = fireFlyAsset;

            // Every asset assignment starts a new Wander coroutine; earlier ones are not stopped
            // here.
            this.StartCoroutine(this.Wander());
        }

        protected IEnumerator Wander()
        {
            var startTime = Time.time;
            // Starting DirectionDuration in the past makes the first elapsed time exactly
            // DirectionDuration. In that same frame the strict > fails, so the first direction is
            // picked on the next pass.
            var directionStartTime = Time.time - this.DirectionDuration;
            // Requires FireFlyAsset to be set. Collected is checked on each pass, so a collected
            // firefly stops steering but keeps its last velocity.
            while (!this.Collected && Time.time - startTime < this.FireFlyAsset.Lifetime)
            {
                if (Time.time - directionStartTime > this.DirectionDuration)
                {
                    this.Rigidbody.velocity = this.Speed * this._directions.Random();
                    directionStartTime = Time.time;
                }

                yield return Wait.Tenth;
            }

            // Only the lifetime case destroys here; a collected firefly is left to the collect
            // flow.
            if (Time.time - startTime >= this.FireFlyAsset.Lifetime)
            {
                this.Destroy();
            }
        }

        protected override void CheckShouldShowHint()
        {
            if (LocalDataHelper.FireFlyHint)
            {
                ShowHint("Power Up!");
            }
        }

        public void Destroy()
        {
            LocalEventManager.Fire(Events.FireFly.Destroy);
            this.Deactivate();
        }
	}
}
