using Isotope.Data.Assets;
using UnityEngine;

namespace Isotope.Data.EventData.Tiling
{
    /// <summary>
    /// Which boss to spawn and the world position of the tile it stands on.
    /// </summary>
    public class SpawnBoss
    {
        public Vector3 Position;
        public BossAsset BossAsset;
    }
}
