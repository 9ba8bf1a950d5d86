using System.Collections.Generic;
using UnityEngine;

namespace Isotope.Data.EventData.Tiling
{
    /// <summary>
    /// One board: where it is anchored, its size in tiles, the direction it grows in and its
    /// placements. Boards are pooled: Pop hands out a clean one, and Pool takes it back together
    /// with its placements.
    /// </summary>
    public class TileStrategy
    {
        private static readonly Stack<TileStrategy> Pooled = new Stack<TileStrategy>();

        public Vector3 AnchorPoint;
        public Vector3 Dimensions;
        public Vector3 Direction;
        public bool BossLevel;
        public readonly List<TilePlacement> TilePlacements = new List<TilePlacement>();

        public static TileStrategy Pop()
        {
            TileStrategy tileStrategy = Pooled.Count > 0 ? Pooled.Pop() : new TileStrategy();
            tileStrategy.AnchorPoint = Vector3.zero;
            tileStrategy.Dimensions = Vector3.zero;
            tileStrategy.Direction = Vector3.zero;
            tileStrategy.BossLevel = false;
            return tileStrategy;
        }

        public void Pool()
        {
            for (int i = 0; i < TilePlacements.Count; i++)
            {
                TilePlacements[i].Pool();
            }
            TilePlacements.Clear();
            Pooled.Push(this);
        }
    }
}
