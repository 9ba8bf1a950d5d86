using Isotope.Helpers.Enums;
using UnityEngine;

namespace Isotope.Data.Assets
{
    /// <summary>
    /// A tower's aim and fire. Ranges are in tiles on each side; a range of 0 means the tower does
    /// not reach that side. Times are seconds.
    /// </summary>
    public class TowerTileAsset : ScriptableObject
    {
        public string Classification;
        public TowerType TowerType;

        public int LeftRange;
        public int RightRange;
        public int ForwardRange;
        public int BackRange;

        public bool AutoShoot;
        public PoolableType Projectile;
        public Vector3 ProjectileOffset;

        public float ShootDelay;
        public float ShootInterval;
        public float ShootIntervalPerLevel;
        public float MaxShootInterval;
    }
}
