using System;
using System.Collections.Generic;
using Isotope.Data.Assets;

namespace Isotope.Data
{
    /// <summary>
    /// The tiles and dragons a world draws on from StartLevel on (see WorldAsset).
    /// </summary>
    [Serializable]
    public class WorldTileGroup
    {
        public int StartLevel;
        public List<TileAsset> TileAssets = new List<TileAsset>();
        public List<DragonAsset> DragonAssets = new List<DragonAsset>();
    }
}
