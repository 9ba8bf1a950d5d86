using System;
using System.Collections.Generic;
using UnityEngine;

namespace Isotope.Data.Assets
{
    /// <summary>
    /// A world's progression. Levels count the boards of a run from 0, the first board after home.
    /// Layouts and TileGroups are in order of StartLevel: the last one started by a level is in
    /// force there (levels before the first start use the first), so past the last entry the last
    /// one holds. A boss is fought at the level after the StartLevel of its layout in BossLayouts,
    /// where level select's score of (StartLevel + 1) x 3 starts a run.
    /// </summary>
    public class WorldAsset : ScriptableObject
    {
        public List<WorldLayoutAsset> Layouts = new List<WorldLayoutAsset>();
        public List<WorldLayoutAsset> BossLayouts = new List<WorldLayoutAsset>();
        public List<WorldTileGroup> TileGroups = new List<WorldTileGroup>();
        public WorldTileGroup BossTileGroup;
        public List<TileAsset> HomeTileAssets = new List<TileAsset>();

        public WorldLayoutAsset LayoutForLevel(int level)
        {
            for (int i = 0; i < BossLayouts.Count; i++)
            {
                if (BossLayouts[i].StartLevel + 1 == level)
                {
                    return BossLayouts[i];
                }
            }
            return StartedBy(Layouts, level, l => l.StartLevel);
        }

        /// <summary>
        /// A board takes the size of its layout, so a boss arena has its own.
        /// </summary>
        public Vector3 DimensionsForLevel(int level)
        {
            return LayoutForLevel(level).Dimensions;
        }

        public WorldTileGroup TileGroupForLevel(int level, bool boss)
        {
            return boss ? BossTileGroup : StartedBy(TileGroups, level, g => g.StartLevel);
        }

        public List<TileAsset> TileAssetsForHome()
        {
            return HomeTileAssets;
        }

        private static T StartedBy<T>(List<T> entries, int level, Func<T, int> startLevel) where T : class
        {
            T found = null;
            for (int i = 0; i < entries.Count; i++)
            {
                if (found == null || startLevel(entries[i]) <= level)
                {
                    found = entries[i];
                }
            }
            return found;
        }
    }
}
