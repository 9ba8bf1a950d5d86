using System.Collections.Generic;
using UnityEngine;

namespace Isotope.Data.Assets
{
    /// <summary>
    /// The rules for the boards of a world from StartLevel on: their size, tile configs and
    /// dragon chance. A layout with a Boss is a boss arena, fought at the level after its
    /// StartLevel only.
    /// </summary>
    public class WorldLayoutAsset : ScriptableObject
    {
        public int StartLevel;
        public Vector3 Dimensions;
        public List<WorldLayoutTileConfig> TileConfig = new List<WorldLayoutTileConfig>();
        public float DragonChance;
        public BossAsset Boss;
    }
}
