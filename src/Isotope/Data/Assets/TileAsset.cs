using System.Collections.Generic;
using Isotope.Helpers.Enums;
using UnityEngine;

namespace Isotope.Data.Assets
{
    /// <summary>
    /// A kind of tile. Name tells the hand-placed home path pieces apart. Durations are seconds;
    /// an UnstableDuration of 0 keeps a basic or falling tile from ever crumbling.
    /// </summary>
    public class TileAsset : ScriptableObject
    {
        public string Name;
        public TileType TileType;

        public bool IsTraversable;
        public bool CanPlaceCollectable;
        public bool CanDangerouslyPlaceCollectable;

        public float UnstableDuration;
        public float InteractDuration;
        public bool DelayInteractAnimation;

        public List<TileSpriteAsset> SpriteVariations = new List<TileSpriteAsset>();

        public TowerTileAsset TowerTileAsset;
        public LethalTileAsset LethalTileAsset;

        /// <summary>
        /// Only blocking tiles stop a jump onto them.
        /// </summary>
        public bool IsBlockingType
        {
            get { return TileType == TileType.Blocking; }
        }
    }
}
