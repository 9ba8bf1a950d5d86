using Isotope.Helpers.Enums;
using UnityEngine;

namespace Isotope.Data.Assets
{
    /// <summary>
    /// A dragon that flies over a board, casts one projectile and flies off. Times are seconds;
    /// CastPoint is counted from the start of the attack.
    /// </summary>
    public class DragonAsset : ScriptableObject
    {
        public Vector3 FlyInOffset;
        public Vector3 FlyOutOffset;
        public float FlyInDuration;
        public float FlyOutDuration;

        public float AttackDuration;
        public float CastPoint;

        public PoolableType ProjectileType;
        public Vector3 ProjectileDirection;

        public string IdleAnimation;
        public string AttackAnimation;
    }
}
