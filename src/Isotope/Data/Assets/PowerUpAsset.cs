using UnityEngine;

namespace Isotope.Data.Assets
{
    /// <summary>
    /// A power-up a firefly grants: how long it lasts (seconds) and what it does to the hero while
    /// it lasts.
    /// </summary>
    public class PowerUpAsset : ScriptableObject
    {
        public float Duration;
        public bool Flying;
        public bool HasShield;
        /// <summary>
        /// Multiplies the hop time, so below 1 is faster.
        /// </summary>
        public float SpeedFactor = 1f;
        public Color Tint = Color.white;
    }
}
