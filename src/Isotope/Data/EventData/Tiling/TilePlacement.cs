using System.Collections.Generic;
using Isotope.Data.Assets;
using Isotope.Helpers.Enums;
using UnityEngine;

namespace Isotope.Data.EventData.Tiling
{
    /// <summary>
    /// One cell of a board, at Position from the board's anchor, with the tile and the collectable
    /// it gets. Pooled like TileStrategy: Pop hands out a clean one, with no asset and no
    /// collectable.
    /// </summary>
    public class TilePlacement
    {
        private static readonly Stack<TilePlacement> Pooled = new Stack<TilePlacement>();

        public int Index;
        public Vector3 Position;
        public TileAsset TileAsset;
        public CollectableType CollectableType;

        public static TilePlacement Pop()
        {
            TilePlacement tilePlacement = Pooled.Count > 0 ? Pooled.Pop() : new TilePlacement();
            tilePlacement.Index = 0;
            tilePlacement.Position = Vector3.zero;
            tilePlacement.TileAsset = null;
            tilePlacement.CollectableType = CollectableType.None;
            return tilePlacement;
        }

        public void Pool()
        {
            Pooled.Push(this);
        }
    }
}
