/*
 * Builds tile layouts for a grid world: each public method returns a pooled TileStrategy whose
 * TilePlacements list holds one placement per grid cell, or a hand-placed set of pieces for the
 * home and tutorial scenes. The four directional builders fill a rectangle of local cell positions
 * in a set order and chain each new strategy's anchor off the previous one.
 * AssignTilePlacementAssets then walks a directional layout in a shuffled order and picks a
 * TileAsset for every placement from the world layout's tile configs. It places fixed-position
 * configs first, then dangerous or safe configs, and keeps dangerous tiles from sitting next to
 * each other. All working lists are static and are cleared and refilled on each call, so their
 * contents only hold during one call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Isotope.Components.Managers;
using Isotope.Data.Assets;
using Isotope.Data.EventData.Tiling;
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Isotope.Factory
{
    /// <summary>
    /// Every member is static, so the scratch lists and the home tile cache are shared by all
    /// callers.
    /// </summary>
    public static class TileStrategyFactory
    {
        /// <summary>
        /// Stays null until LoadHomeTiles runs and serves as its loaded flag; once set, it and the
        /// named assets below are never reloaded, even if a different world is passed later.
        /// </summary>
        private static List<TileAsset> homeTileAssets;
        
        /// <summary>
        /// Home path pieces looked up by exact name in LoadHomeTiles and placed by hand in the home
        /// and tutorial layouts.
        /// </summary>
        private static TileAsset topTileAsset;
        private static TileAsset topRightTileAsset;
        private static TileAsset topRightBottomTileAsset;
        private static TileAsset topBottomTileAsset;
        private static TileAsset leftTileAsset;
        private static TileAsset leftTopRightBottomTileAsset;
        private static TileAsset leftTopBottomTileAsset;
        private static TileAsset leftTopTileAsset;
        private static TileAsset leftRightTileAsset;
        private static TileAsset leftBottomTileAsset;
        private static TileAsset rightBottomTileAsset;
        private static TileAsset rightTileAsset;
        private static TileAsset bottomTileAsset;

        private static TileAsset pillarTileAsset;

        //Tile Predicates
        private static TileTypeCounter tileTypeCounter = new TileTypeCounter();

        /// <summary>
        /// Asset filters for SelectTileAsset: the default accepts every asset, and the false
        /// predicate rejects all of them, so an axis left on it adds nothing to the OR test there.
        /// </summary>
        private static Func<TileAsset, bool> defaultPredicate = t => true;
        private static Func<TileAsset, bool> falsePredicate = t => false;
        /// <summary>
        /// Each range predicate accepts a tower asset whose TowerTileAsset reaches at least one
        /// cell in that direction.
        /// </summary>
        private static Func<TileAsset, bool> leftPredicate = t => t.TowerTileAsset.LeftRange > 0;
        private static Func<TileAsset, bool> rightPredicate = t => t.TowerTileAsset.RightRange > 0;
        private static Func<TileAsset, bool> forwardPredicate = t => t.TowerTileAsset.ForwardRange > 0;
        private static Func<TileAsset, bool> backPredicate = t => t.TowerTileAsset.BackRange > 0;

        /// <summary>
        /// Reused buffers; the capacities are only starting sizes, and each list is cleared at the
        /// start of the step that fills it.
        /// </summary>
        private static List<WorldLayoutTileConfig> safeTileConfig = new List<WorldLayoutTileConfig>(10);
        private static List<TilePlacement> assignedTilePlacements = new List<TilePlacement>(50);
        private static List<Vector3> validDangerPositions = new List<Vector3>(16);
        private static List<TileAsset> filterTileAssets = new List<TileAsset>(20);
        /// <summary>
        /// RandomIndex holds the placement indices in the order AssignTilePlacementAssets visits
        /// them, and RandomShuffleIndex holds the shuffled group numbers it is built from.
        /// </summary>
        private static List<int> RandomIndex = new List<int>(50);
        private static List<int> RandomShuffleIndex = new List<int>(20);
        /// <summary>
        /// Fixed-position configs and dangerous (blocking, lethal or tower) configs, split out of
        /// the world layout on each assignment call.
        /// </summary>
        private static List<WorldLayoutTileConfig> fixedTileConfig = new List<WorldLayoutTileConfig>(4);
        private static List<WorldLayoutTileConfig> dynamicTileConfig = new List<WorldLayoutTileConfig>(4);

        /// <summary>
        /// The eight neighbour offsets on the x-z plane, clockwise from forward; adding a tile's
        /// position to each gives the cells around it.
        /// </summary>
        private static List<Vector3> TileSurround = new List<Vector3>
        {
            //Surrounding Tile positions.
            Vector3.forward,
            Vector3.forward + Vector3.right,
            Vector3.right,
            Vector3.right + Vector3.back,
            Vector3.back,
            Vector3.back + Vector3.left,
            Vector3.left,
            Vector3.left + Vector3.forward
        };

        /// <summary>
        /// Takes a pooled placement, sets its position in the strategy's local grid at y 0, and
        /// sets Index to x + z, so x 2 and z 3 give Index 5.
        /// </summary>
        private static void PushTilePlacement(TileStrategy tileStrategy, float x, float z)
        {
            var tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = (int) (x + z);
            tilePlacement.Position = new Vector3(x, 0f, z);
            tileStrategy.TilePlacements.Add(tilePlacement);
        }

        /// <summary>
        /// Builds a grid that grows forward: rows along z from 0 upward, each row filled from x 0,
        /// so for dimensions (4, _, 3) the list holds 12 placements with (0,0) first and (3,2)
        /// last.
        /// </summary>
        public static TileStrategy GetBottomToTop(TileStrategy oldStrategy, Vector3 dimensions)
        {
            var tileStrategy = TileStrategy.Pop();
            // The new anchor sits directly in front of the previous strategy, the old anchor moved
            // forward by the old depth; with no previous strategy it starts at the shared start
            // anchor.
            tileStrategy.AnchorPoint = oldStrategy != null
                ? oldStrategy.AnchorPoint + oldStrategy.Dimensions.z * Vector3.forward
                : Constants.Tiles.StartAnchorPoint;

            tileStrategy.Dimensions = dimensions;
            tileStrategy.Direction = Vector3.forward;

            //Tile Defs
            for (float z = 0f; z < dimensions.z; z++)
            {
                //Tile columns
                for (int x = 0; x < dimensions.x; x++)
                {
                    // List order follows the loop order, and AssignTilePlacementAssets uses the
                    // list index, not Index, to find a placement.
                    PushTilePlacement(tileStrategy, x, z);
                }
            }

            return tileStrategy;
        }

        /// <summary>
        /// Builds a grid that grows backward; the anchor moves back by the new strategy's own depth
        /// so its far edge meets the old anchor, and it starts at the world origin when there is no
        /// previous strategy.
        /// </summary>
        public static TileStrategy GetTopToBottom(TileStrategy oldStrategy, Vector3 dimensions)
        {
            var tileStrategy = TileStrategy.Pop();
            tileStrategy.AnchorPoint = oldStrategy != null
                ? oldStrategy.AnchorPoint + dimensions.z * Vector3.back
                : Vector3.zero;

            tileStrategy.Dimensions = dimensions;
            tileStrategy.Direction = Vector3.back;

            //Tile Defs
            for (float z = dimensions.z - 1; z >= 0; z--) //Reversed order, changing the ID Of tile placements
            {
                //Tile columns
                for (int x = 0; x < dimensions.x; x++)
                {
                    // Rows run from z = depth - 1 down to 0, so the list starts with the row
                    // nearest the previous strategy.
                    PushTilePlacement(tileStrategy, x, z);
                }
            }

            return tileStrategy;
        }

        /// <summary>
        /// Builds a grid that grows to the right: the anchor moves right by the previous strategy's
        /// width, or starts at the origin, and placements are listed column by column from x 0.
        /// </summary>
        public static TileStrategy GetLeftToRight(TileStrategy oldStrategy, Vector3 dimensions)
        {
            var tileStrategy = TileStrategy.Pop();
            tileStrategy.AnchorPoint = oldStrategy != null
                ? oldStrategy.AnchorPoint + oldStrategy.Dimensions.x * Vector3.right
                : Vector3.zero;

            tileStrategy.Dimensions = dimensions;
            tileStrategy.Direction = Vector3.right;

            //Tile Defs
            for (int x = 0; x < dimensions.x; x++)
            {
                //Tile columns
                for (float z = 0f; z < dimensions.z; z++)
                {
                    // Within each column z runs from 0 upward, so for width 2 and depth 3 the
                    // order is (0,0), (0,1), (0,2), (1,0) and on.
                    PushTilePlacement(tileStrategy, x, z);
                }
            }

            return tileStrategy;
        }

        /// <summary>
        /// Builds a grid that grows to the left: the anchor moves left by the new strategy's own
        /// width, or starts at the origin.
        /// </summary>
        public static TileStrategy GetRightToLeft(TileStrategy oldStrategy, Vector3 dimensions)
        {
            var tileStrategy = TileStrategy.Pop();
            tileStrategy.AnchorPoint = oldStrategy != null
                ? oldStrategy.AnchorPoint + dimensions.x * Vector3.left
                : Vector3.zero;

            tileStrategy.Dimensions = dimensions;
            tileStrategy.Direction = Vector3.left;

            //Tile Defs
            for (float x = dimensions.x - 1; x >= 0; x--) //Reversed order, changing the ID Of tile placements
            {
                //Tile columns
                for (int z = 0; z < dimensions.z; z++)
                {
                    // Columns run from x = width - 1 down to 0, so the column touching the
                    // previous strategy comes first in the list.
                    PushTilePlacement(tileStrategy, x, z);
                }
            }

            return tileStrategy;
        }

        /// <summary>
        /// Fills the home asset cache on the first call only; every later call returns at once and
        /// keeps the assets from the first world.
        /// </summary>
        private static void LoadHomeTiles(WorldAsset world)
        {
            if (homeTileAssets == null)
            {
                homeTileAssets = world.TileAssetsForHome();

                // Each piece is found by the Home tile type and its exact asset name, so renaming
                // an asset changes what is stored here.
                topRightBottomTileAsset = homeTileAssets.QFind(t => t.TileType == TileType.Home && t.Name == "PathTopRightBottom");
                topBottomTileAsset = homeTileAssets.QFind(t => t.TileType == TileType.Home && t.Name == "PathTopBottom");
                topRightTileAsset = homeTileAssets.QFind(t => t.TileType == TileType.Home && t.Name == "PathTopRight");
                
                leftTileAsset = homeTileAssets.QFind(t => t.TileType == TileType.Home && t.Name == "PathLeft");
            
                leftTopRightBottomTileAsset = homeTileAssets.QFind(t => t.TileType == TileType.Home && t.Name == "PathLeftTopRightBottom");
                leftTopBottomTileAsset = homeTileAssets.QFind(t => t.TileType == TileType.Home && t.Name == "PathLeftTopBottom");
                leftTopTileAsset = homeTileAssets.QFind(t => t.TileType == TileType.Home && t.Name == "PathLeftTop");
                leftRightTileAsset = homeTileAssets.QFind(t => t.TileType == TileType.Home && t.Name == "PathLeftRight");
            
                topTileAsset = homeTileAssets.QFind(t => t.TileType == TileType.Home && t.Name == "PathTop");

                bottomTileAsset = homeTileAssets.QFind(t => t.TileType == TileType.Home && t.Name == "PathBottom");
            
                rightBottomTileAsset = homeTileAssets.QFind(t => t.TileType == TileType.Home && t.Name == "PathRightBottom");
                rightTileAsset = homeTileAssets.QFind(t => t.TileType == TileType.Home && t.Name == "PathRight");
            
                leftBottomTileAsset = homeTileAssets.QFind(t => t.TileType == TileType.Home && t.Name == "PathLeftBottom");

                pillarTileAsset = homeTileAssets.QFind(t => t.TileType == TileType.Home && t.Name == "HomePillar");
            }
        }
        
        /// <summary>
        /// Returns a fixed home layout with every TileAsset already set, so it needs no
        /// AssignTilePlacementAssets pass; Index counts up from 0 in the order placements are
        /// added.
        /// </summary>
        public static TileStrategy GetHomeTileStrategy(WorldAsset world)
        {
            LoadHomeTiles(world);

            var tileStrategy = TileStrategy.Pop();
            // Anchored one cell behind the start anchor, so the path running down x 2 from z 0 to
            // z -7 sits behind the play start.
            tileStrategy.AnchorPoint = Constants.Tiles.StartAnchorPoint + Vector3.back;

            int index = 0;
            var tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(2f, 0f, 0f);
            tilePlacement.TileAsset = topBottomTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);

            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            // Special home tiles are found by tile type alone, and their positions come from
            // shared constants.
            tilePlacement.Position = Constants.Tiles.LuckyDrawPosition;
            tilePlacement.TileAsset = homeTileAssets.QFind(t => t.TileType == TileType.Gift);
            tileStrategy.TilePlacements.Add(tilePlacement);

            // With ads ready, the junction at (2, -1) opens one more side and a TV tile is added,
            // so the placements after it get an Index one higher than in the other branch.
            if (AdsManager.Instance.AdsReady)
            {
                tilePlacement = TilePlacement.Pop();
                tilePlacement.Index = index++;
                tilePlacement.Position = new Vector3(2f, 0f, -1f);
                tilePlacement.TileAsset = leftTopRightBottomTileAsset;
                tileStrategy.TilePlacements.Add(tilePlacement);

                tilePlacement = TilePlacement.Pop();
                tilePlacement.Index = index++;
                tilePlacement.Position = Constants.Tiles.TvPosition;
                tilePlacement.TileAsset = homeTileAssets.QFind(t => t.TileType == TileType.TV);
                tileStrategy.TilePlacements.Add(tilePlacement);
            }
            else
            {
                tilePlacement = TilePlacement.Pop();
                tilePlacement.Index = index++;
                tilePlacement.Position = new Vector3(2f, 0f, -1f);
                tilePlacement.TileAsset = leftTopBottomTileAsset;
                tileStrategy.TilePlacements.Add(tilePlacement);
            }

            // From here the path carries on through z -2 to z -7 whatever the ads state.
            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(2f, 0f, -2f);
            tilePlacement.TileAsset = topBottomTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);

            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(2f, 0f, -3f);
            tilePlacement.TileAsset = topRightBottomTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);


            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(2f, 0f, -4f);
            tilePlacement.TileAsset = leftTopBottomTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);

            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(2f, 0f, -5f);
            tilePlacement.TileAsset = topRightBottomTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);

            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(2f, 0f, -6f);
            tilePlacement.TileAsset = topBottomTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);

            // The path ends at z -7, and the leaderboard, achievements, house and level-select
            // tiles follow at their constant positions.
            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(2f, 0f, -7f);
            tilePlacement.TileAsset = leftTopTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);

            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = Constants.Tiles.LeaderboardPosition;
            tilePlacement.TileAsset = homeTileAssets.QFind(t => t.TileType == TileType.Leaderboard);
            tileStrategy.TilePlacements.Add(tilePlacement);

            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = Constants.Tiles.AchievementsPosition;
            tilePlacement.TileAsset = homeTileAssets.QFind(t => t.TileType == TileType.Achievements);
            tileStrategy.TilePlacements.Add(tilePlacement);

            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = Constants.Tiles.HousePosition;
            tilePlacement.TileAsset = homeTileAssets.QFind(t => t.TileType == TileType.House);
            tileStrategy.TilePlacements.Add(tilePlacement);

            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = Constants.Tiles.LevelSelectPosition;
            tilePlacement.TileAsset = homeTileAssets.QFind(t => t.TileType == TileType.LevelSelect);
            tileStrategy.TilePlacements.Add(tilePlacement);

            // Dimensions and Direction are left as TileStrategy.Pop returned them.
            return tileStrategy;
        }
        
        /// <summary>
        /// Returns a fixed tutorial layout of hand-placed path pieces and pillars, with every
        /// TileAsset set, sharing the home anchor and the cached home assets.
        /// </summary>
        public static TileStrategy GetTutorialTileStrategy(WorldAsset world)
        {
            LoadHomeTiles(world);
            
            var tileStrategy = TileStrategy.Pop();
            tileStrategy.AnchorPoint = Constants.Tiles.StartAnchorPoint + Vector3.back;

            int index = 0;
            // The first ten placements trace one connected path from (1, -6) through x 2 and back
            // to (0, 0).
            var tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(1f, 0f, -6f);
            tilePlacement.TileAsset = topTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);

            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(1f, 0f, -5f);
            tilePlacement.TileAsset = rightBottomTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);

            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(2f, 0f, -5f);
            tilePlacement.TileAsset = leftTopTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);

            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(2f, 0f, -4f);
            tilePlacement.TileAsset = topBottomTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);

            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(2f, 0f, -3f);
            tilePlacement.TileAsset = topBottomTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);

            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(2f, 0f, -2f);
            tilePlacement.TileAsset = leftBottomTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);

            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(1f, 0f, -2f);
            tilePlacement.TileAsset = leftRightTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);

            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(0f, 0f, -2f);
            tilePlacement.TileAsset = topRightTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);
            
            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(0f, 0f, -1f);
            tilePlacement.TileAsset = topBottomTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);

            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(0f, 0f, 0f);
            tilePlacement.TileAsset = bottomTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);

            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(6f, 0f, -2f);
            tilePlacement.TileAsset = topTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);

            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(6f, 0f, -1f);
            tilePlacement.TileAsset = bottomTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);

            // Three pillars stand apart from the path, and the pieces after them form short
            // separate path segments.
            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(5f, 0f, -5f);
            tilePlacement.TileAsset = pillarTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);

            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(-2f, 0f, -3f);
            tilePlacement.TileAsset = pillarTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);

            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(1f, 0f, -9f);
            tilePlacement.TileAsset = pillarTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);

            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(-3f, 0f, -6f);
            tilePlacement.TileAsset = bottomTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);

            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(-3f, 0f, -7f);
            tilePlacement.TileAsset = topRightTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);

            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(-2f, 0f, -7f);
            tilePlacement.TileAsset = leftBottomTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);

            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(-2f, 0f, -8f);
            tilePlacement.TileAsset = topTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);

            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(3f, 0f, -8f);
            tilePlacement.TileAsset = rightTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);

            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(4f, 0f, -8f);
            tilePlacement.TileAsset = leftTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);

            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(-4f, 0f, 1f);
            tilePlacement.TileAsset = bottomTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);

            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(-4f, 0f, 0f);
            tilePlacement.TileAsset = topRightTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);

            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(-3f, 0f, 0f);
            tilePlacement.TileAsset = leftBottomTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);

            tilePlacement = TilePlacement.Pop();
            tilePlacement.Index = index++;
            tilePlacement.Position = new Vector3(-3f, 0f, -1f);
            tilePlacement.TileAsset = topTileAsset;
            tileStrategy.TilePlacements.Add(tilePlacement);

            return tileStrategy;
        }

        /// <summary>
        /// Blocking, lethal and tower tiles count as dangerous; AssignTilePlacementAssets keeps
        /// them apart and never uses them on the first cells.
        /// </summary>
        private static bool IsDangerous(TileType tileType)
        {
            switch (tileType)
            {
                case TileType.Blocking:
                case TileType.Lethal:
                case TileType.Tower:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Picks a random asset of the given type for a cell, or returns null when none fits;
        /// non-tower types accept every asset of that type.
        /// </summary>
        private static TileAsset SelectTileAsset(TileStrategy tileStrategy, List<TileAsset> tileAssets,
            TileType tileType, Vector3 position)
        {
            var xPredicateInUse = defaultPredicate;
            var zPredicateInUse = defaultPredicate;

            // Towers must face into the grid: an asset passes if it has range along either chosen
            // axis, and an axis stays on the false predicate when the tower is on neither of its
            // edges.
            if (tileType == TileType.Tower)
            {
                xPredicateInUse = falsePredicate;
                zPredicateInUse = falsePredicate;
                bool xFaceOff = false;
                bool zFaceOff = false;

                // On the left edge the tower must reach right, and on the right edge it must reach
                // left; for width 4, x 0 picks the right predicate and x 3 the left one.
                if (position.x == 0) //Left
                {
                    xPredicateInUse = rightPredicate; //flipped due to inward facing
                    xFaceOff = true;
                }
                else if (position.x == tileStrategy.Dimensions.x - 1) //Right
                {
                    xPredicateInUse = leftPredicate; //flipped due to inward facing
                    xFaceOff = true;
                }

                // On the z 0 edge the tower must reach forward and on the last row back; a cell at
                // (0, 2) in a 4 by 6 grid uses only the right-range test.
                if (position.z == 0) //Forward
                {
                    zPredicateInUse = forwardPredicate;
                    zFaceOff = true;
                }
                else if (position.z == tileStrategy.Dimensions.z - 1) //Back
                {
                    zPredicateInUse = backPredicate;
                    zFaceOff = true;
                }

                //Free standing Towers;
                if (xFaceOff == false && zFaceOff == false)
                {
                    // Away from all edges each axis faces the farther half: in a 4 by 6 grid, (1,
                    // 3) has x 1 < 2, so it needs right range, and z 3 is not < 3, so it needs
                    // back range.
                    if (position.x < tileStrategy.Dimensions.x / 2f)
                    {
                        xPredicateInUse = rightPredicate;
                    }
                    else
                    {
                        xPredicateInUse = leftPredicate;
                    }

                    if (position.z < tileStrategy.Dimensions.z / 2f)
                    {
                        zPredicateInUse = forwardPredicate;
                    }
                    else
                    {
                        zPredicateInUse = backPredicate;
                    }
                }
            }

            // Shared buffer, so the result must be read before the next call overwrites it.
            filterTileAssets.Clear();
            for (int i = 0; i < tileAssets.Count; i++)
            {
                if (tileAssets[i].TileType == tileType)
                {
                    if (xPredicateInUse(tileAssets[i]) || zPredicateInUse(tileAssets[i]))
                    {
                        filterTileAssets.Add(tileAssets[i]);
                    }
                }
            }

            if (filterTileAssets.Count == 0)
            {
                return null;
            }

            // The filtered list is shuffled and its first entry taken, so each matching asset can
            // be chosen.
            return filterTileAssets.Shuffle()[0];
        }

        /// <summary>
        /// Returns the first config whose position equals the placement's local position, or null
        /// when none does.
        /// </summary>
        private static WorldLayoutTileConfig FindTileConfig(List<WorldLayoutTileConfig> tileConfigs,
            TilePlacement tilePlacement)
        {
            for (int i = 0; i < tileConfigs.Count; i++)
            {
                var tileConfig = tileConfigs[i];
                // Unity's Vector3 equality treats vectors within a tiny distance as equal, so
                // float positions built in loops still match.
                if (tileConfig.Position == tilePlacement.Position)
                {
                    return tileConfig;
                }
            }

            return null;
        }

        /// <summary>
        /// Appends every placement position, so the valid danger list starts out as the whole grid.
        /// </summary>
        private static void SelectPositions(List<Vector3> positions, List<TilePlacement> tilePlacements)
        {
            for (int i = 0; i < tilePlacements.Count; i++)
            {
                positions.Add(tilePlacements[i].Position);
            }
        }

        /// <summary>
        /// For each source vector, removes the first entry equal to that vector plus the offset;
        /// called with the neighbour offsets and a tile position, it takes the eight cells around
        /// that tile out of the list.
        /// </summary>
        private static void RemoveOffsetPositions(List<Vector3> positions, List<Vector3> sourcePosition, Vector3 offset)
        {
            for (int i = 0; i < sourcePosition.Count; i++)
            {
                for (int j = 0; j < positions.Count; j++)
                {
                    if (positions[j] == (sourcePosition[i] + offset))
                    {
                        // Only the first match is removed, and the break is needed because
                        // RemoveAt shifts the later entries down.
                        positions.RemoveAt(j);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Compares how many tiles of the config's type the dynamic pass has placed with the
        /// config's bounds: with Min 1 and Max 3, a count of 0 forces placement, 1 or 2 leaves it
        /// to chance, and 3 or more blocks it.
        /// </summary>
        private static TilePlacementOption ShouldUseTileConfig(WorldLayoutTileConfig tileConfig,
            List<TilePlacement> tilePlacements)
        {
            int count = tileTypeCounter.GetCount(tileConfig.TileType);

            if (count < tileConfig.Min)
            {
                return TilePlacementOption.Place;
            }

            if (count >= tileConfig.Max)
            {
                return TilePlacementOption.DontPlace;
            }

            return TilePlacementOption.PlaceByChance;
        }

        /// <summary>
        /// Fills the TileAsset of every placement in a directional strategy and returns the same
        /// object; it reads and changes the shared buffers, so one call has to finish before the
        /// next starts.
        /// </summary>
        public static TileStrategy AssignTilePlacementAssets(TileStrategy tileStrategy, WorldAsset world,
            List<TileAsset> tileAssets, WorldLayoutAsset worldLayout)
        {
            // Fallback asset for any cell where no config succeeds.
            var basicTileAsset = tileAssets.QFind(t => t.TileType == TileType.Basic);
            // Type counts restart for each strategy, so Min and Max apply per layout.
            tileTypeCounter.Reset();

            tileStrategy.BossLevel = worldLayout.Boss;

            safeTileConfig.Clear();
            fixedTileConfig.Clear();
            dynamicTileConfig.Clear();
            assignedTilePlacements.Clear();

            TilePlacement tilePlacement;
            TileAsset tileAsset;
            WorldLayoutTileConfig tileConfig;

            //Separate tile config into fixed, dangerous and safe
            for (int i = 0; i < worldLayout.TileConfig.Count; i++)
            {
                tileConfig = worldLayout.TileConfig[i];
                // A fixed-position config goes to the fixed list whatever its type; the rest split
                // into dangerous and safe lists.
                if (tileConfig.FixedPosition)
                {
                    fixedTileConfig.Add(worldLayout.TileConfig[i]);
                }
                else if (IsDangerous(tileConfig.TileType))
                {
                    dynamicTileConfig.Add(tileConfig);
                }
                else
                {
                    safeTileConfig.Add(tileConfig);
                }
            }

            List<WorldLayoutTileConfig> tileConfigs = dynamicTileConfig;

            // Cells stay valid for dangerous tiles until a dangerous tile is placed next to them.
            validDangerPositions.Clear();
            SelectPositions(validDangerPositions, tileStrategy.TilePlacements);
            bool assigned = false;
            RandomIndex.Clear();
            RandomShuffleIndex.Clear();
            // The visit order splits the indices into up to four runs of dangerRows entries; 10
            // placements give dangerRows 3.
            int dangerRows = Mathf.CeilToInt(tileStrategy.TilePlacements.Count / 4f);
            for (int i = 0; i < dangerRows; i++)
            {
                RandomShuffleIndex.Add(i);
            }

            RandomShuffleIndex.Shuffle();
            for (int i = 0; i < RandomShuffleIndex.Count; i++)
            {
                //Account for deviation based on tilesize.
                for (int x = 0; x < 4; x++)
                {
                    // Each shuffled group number r adds r, r + dangerRows, r + 2·dangerRows and r
                    // + 3·dangerRows while below the count; with 10 placements and the order 2, 0,
                    // 1 this gives 2, 5, 8, 0, 3, 6, 9, 1, 4, 7, covering each index once.
                    if (RandomShuffleIndex[i] + (x * dangerRows) < tileStrategy.TilePlacements.Count)
                    {
                        RandomIndex.Add(RandomShuffleIndex[i] + (x * dangerRows));
                    }
                }
            }

            //Assign tiles to fixed position
            for (int j = 0; j < RandomIndex.Count; j++)
            {
                // The loop stops once every fixed config has been used.
                if (fixedTileConfig.Count > 0)
                {
                    int i = RandomIndex[j];
                    tilePlacement = tileStrategy.TilePlacements[i];
                    // A fixed config applies only to the cell at its exact position, and its asset
                    // is picked with the same facing rules as the other passes.
                    tileConfig = FindTileConfig(fixedTileConfig, tilePlacement);
                    if (tileConfig != null)
                    {
                        tileAsset = SelectTileAsset(tileStrategy, tileAssets, tileConfig.TileType,
                            tilePlacement.Position);
                        if (tileAsset != null)
                        {
                            tilePlacement.TileAsset = tileAsset;
                            // Fixed placements are not added to the type counter, so they do not
                            // count toward the Min and Max of the later pass.
                            assignedTilePlacements.Add(tilePlacement);

                            if (IsDangerous(tileAsset.TileType))
                            {
                                RemoveOffsetPositions(validDangerPositions, TileSurround, tilePlacement.Position);
                            }
                            
                            // The index is dropped so the dynamic pass skips this cell, the config
                            // is dropped so it is not reused, and j is stepped back because
                            // RemoveAt moved the next index into slot j.
                            RandomIndex.RemoveAt(j);
                            fixedTileConfig.QRemove(tileConfig);
                            j--;
                        }
                    }
                }
                else
                {
                    break;
                }
            }

            //Assgin Dynamic
            for (int j = 0; j < RandomIndex.Count; j++)
            {
                // Every index still in RandomIndex gets an asset here, from a config or the basic
                // fallback.
                int i = RandomIndex[j];
                tilePlacement = tileStrategy.TilePlacements[i];
                assigned = false;
                // Dangerous configs are tried only past list index Dimensions.x and on a cell
                // still valid; for a width-4 GetBottomToTop grid, indices 0 to 4, the z 0 row and
                // (0, 1), always get safe configs.
                tileConfigs = (i > tileStrategy.Dimensions.x && validDangerPositions.QVectorContains(tilePlacement.Position)) ? dynamicTileConfig : safeTileConfig;
                // The chosen list is shuffled in place for each cell, so configs are tried in a
                // new random order every time.
                tileConfigs.Shuffle();
                for (int k = 0; k < tileConfigs.Count; k++)
                {
                    tileConfig = tileConfigs[k];
                    var tilePlacementOption = ShouldUseTileConfig(tileConfig, assignedTilePlacements);
                    if (tilePlacementOption == TilePlacementOption.DontPlace)
                    {
                        continue;
                    }

                    // A config below its Min is used without a roll, otherwise Random.value must
                    // fall below its Chance; if no asset matches, the loop goes on to the next
                    // config.
                    if (tilePlacementOption == TilePlacementOption.Place ||
                        Random.value < tileConfig.Chance)
                    {
                        tileAsset = SelectTileAsset(tileStrategy, tileAssets, tileConfig.TileType,
                            tilePlacement.Position);
                        if (tileAsset != null)
                        {
                            tilePlacement.TileAsset = tileAsset;
                            tileTypeCounter.Increment(tileAsset.TileType);
                            assignedTilePlacements.Add(tilePlacement);
                            assigned = true;

                            if (IsDangerous(tileAsset.TileType))
                            {
                                // Placing a dangerous tile removes its eight neighbours from the
                                // valid list, so later cells next to it get safe configs.
                                RemoveOffsetPositions(validDangerPositions, TileSurround, tilePlacement.Position);
                            }

                            break;
                        }
                    }
                }

                //When we fail to match a TileConfig, we assign a basic tile as a fall back.
                if (!assigned)
                {
                    // Cells where every config was skipped, lost its roll or had no matching asset
                    // get the basic tile, and the type counter is not changed.
                    tilePlacement.TileAsset = basicTileAsset;
                }
            }

            return tileStrategy;
        }
    }
}
