using System;
using Isotope.Helpers.Enums;
using UnityEngine;

namespace Isotope.Data.Assets
{
    /// <summary>
    /// One tile rule of a layout. A fixed config puts its type at Position; the others place their
    /// type at least Min and at most Max times per board, by Chance (0 to 1) in between.
    /// </summary>
    [Serializable]
    public class WorldLayoutTileConfig
    {
        public TileType TileType;
        public bool FixedPosition;
        public Vector3 Position;
        public int Min;
        public int Max;
        public float Chance;
    }
}
