using Isotope.Helpers.Enums;
using UnityEngine;

namespace Isotope.Data.Assets
{
    /// <summary>
    /// The cycle of a lethal tile, in seconds, and the damage and particle of its deadly phase.
    /// </summary>
    public class LethalTileAsset : ScriptableObject
    {
        public string Name;

        public float Interval;
        public float PreDuration;
        public float LethalDuration;

        public DamageType DamageType;
        public PoolableType Particle;
    }
}
