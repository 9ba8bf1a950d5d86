/*
 * Checks how a world picks its layout, board size and tile group for a level. `Layout` builds a
 * bare layout from a start level, a size and an optional boss. The first test expects a regular
 * layout to apply from its start level onward, with the last one holding for any level past the
 * end. A boss layout takes the level after its own start level. The second test expects tile
 * groups to follow the same start-level rule, while any boss board draws on the boss group
 * whatever its level.
 */
using System.Collections.Generic;
using Isotope.Data;
using Isotope.Data.Assets;
using UnityEngine;
using Xunit;

namespace Isotope.Tests
{
    public class WorldAssetTests : GameTest
    {
        private static WorldLayoutAsset Layout(int startLevel, Vector3 dimensions, BossAsset boss = null)
        {
            return new WorldLayoutAsset { StartLevel = startLevel, Dimensions = dimensions, Boss = boss };
        }

        [Fact]
        public void ABossIsFoughtAfterItsStartLevelAndTheLastLayoutHoldsPastTheEnd()
        {
            var easy = Layout(0, new Vector3(4, 0, 5));
            var hard = Layout(3, new Vector3(5, 0, 6));
            var stone = Layout(2, new Vector3(7, 0, 7), new BossAsset());
            var world = new WorldAsset
            {
                Layouts = new List<WorldLayoutAsset> { easy, hard },
                BossLayouts = new List<WorldLayoutAsset> { stone }
            };

            // Level 2 is below hard's start of 3, so easy still applies.
            Assert.Same(easy, world.LayoutForLevel(2));
            // Level select starts a run at StartLevel + 1, the boss's arena.
            Assert.Same(stone, world.LayoutForLevel(stone.StartLevel + 1));
            // Level 3 is the stone boss's arena (start 2 + 1), so the board takes the boss
            // layout's 7 × 7 size.
            Assert.Equal(new Vector3(7, 0, 7), world.DimensionsForLevel(3));
            Assert.Same(hard, world.LayoutForLevel(4));
            // Level 40 is far past the last start level, and hard, the last layout, still applies.
            Assert.Same(hard, world.LayoutForLevel(40));
            Assert.Equal(new Vector3(5, 0, 6), world.DimensionsForLevel(40));
        }

        [Fact]
        public void BossBoardsDrawOnTheBossTileGroupAndOthersOnTheGroupStartedByTheirLevel()
        {
            var early = new WorldTileGroup { StartLevel = 0 };
            var late = new WorldTileGroup { StartLevel = 4 };
            var arena = new WorldTileGroup();
            var world = new WorldAsset
            {
                TileGroups = new List<WorldTileGroup> { early, late },
                BossTileGroup = arena
            };

            // Level 3 is below late's start of 4, so early applies; at 4 and above, late takes
            // over.
            Assert.Same(early, world.TileGroupForLevel(3, false));
            Assert.Same(late, world.TileGroupForLevel(4, false));
            Assert.Same(late, world.TileGroupForLevel(40, false));
            // With the boss flag set, the boss group is used even at a level where early would
            // apply.
            Assert.Same(arena, world.TileGroupForLevel(3, true));
        }
    }
}
