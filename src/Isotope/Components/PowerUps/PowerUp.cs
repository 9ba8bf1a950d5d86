using System.Collections;
using Isotope.Components.Managers;
using Isotope.Components.Pooling;
using Isotope.Data.Assets;
using Isotope.Helpers;
using UnityEngine;

namespace Isotope.Components.PowerUps
{
    /// <summary>
    /// The pooled power-up a firefly gives the hero. It takes its effects from the asset it is
    /// handed (local PowerUps.SetPowerUpAsset), warns ExpiryWarningTime seconds before it runs out
    /// (global PowerUps.WarnExpiry), and on expiry fires global PowerUps.Destroy and goes back to
    /// its pool.
    /// </summary>
    public class PowerUp : Poolable
    {
        private static int[] EventTypes = new int[]
        {
            Events.PowerUps.SetPowerUpAsset
        };

        public PowerUpAsset PowerUpAsset { get; private set; }

        public bool Active { get; private set; }

        public bool Flying { get { return Active && PowerUpAsset.Flying; } }

        public bool HasShield { get { return Active && PowerUpAsset.HasShield; } }

        /// <summary>
        /// Scales the hero's hop time; 1 while no power-up is active.
        /// </summary>
        public float SpeedFactor { get { return Active ? PowerUpAsset.SpeedFactor : 1f; } }

        public Color Tint { get { return PowerUpAsset.Tint; } }

        public override void SubscribeEvents()
        {
            LocalEventManager.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.PowerUps.SetPowerUpAsset:
                    PowerUpAsset = data as PowerUpAsset;
                    Active = true;
                    StartCoroutine(RunOut());
                    break;
            }
        }

        private IEnumerator RunOut()
        {
            var warning = Mathf.Min(Constants.PowerUps.ExpiryWarningTime, PowerUpAsset.Duration);

            yield return new WaitForSeconds(PowerUpAsset.Duration - warning);
            EventManager.Global.Fire(Events.PowerUps.WarnExpiry, this);

            yield return new WaitForSeconds(warning);
            Expire();
        }

        public void Expire()
        {
            if (Active)
            {
                Active = false;
                StopAllCoroutines();
                EventManager.Global.Fire(Events.PowerUps.Destroy, this);
                Deactivate();
            }
        }
    }
}
