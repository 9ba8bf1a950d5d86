/*
 * Plays the core loop through the host session: the first start and a restart on the same saves,
 * hops from arrows, swipes and a phone's touch, the start of a run, artifact pickups that raise
 * the level, falls, and the grid factory's placement rules. Each test gets a freshly booted
 * session from GameTest, drives it with Run commands or single frames, and then checks the hero's
 * cell, the tiles resting on the board and the managers' singletons. Tests that change saves write
 * them through LocalDataHelper and flush them before Restart, so the next boot reads the change.
 */
using System;
using System.IO;
using System.Linq;
using Isotope.Components.Characters;
using Isotope.Components.Collectables;
using Isotope.Components.Managers;
using Isotope.Components.Tiling;
using Isotope.Components.UI;
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using IsotopeHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Isotope.Tests
{
    public class CoreLoopTests : GameTest
    {
        [Fact]
        public void TheFirstStartDropsTheHeroOnTheTutorialBoardAndLaterStartsOnTheHomeBoard()
        {
            // On fresh saves the tutorial board is the one shown, so no House tile rests on it and
            // the hero starts at (1,-7).
            Assert.Equal(GamePhase.Home, GameManager.Instance.GamePhase);
            Assert.True(Hero.IsAlive);
            Assert.Equal(new IsotopeHost.Vector2Int(1, -7), HeroCell);
            Assert.DoesNotContain(Board().Values, tile => tile.TileAsset.TileType == TileType.House);

            // Clearing the tutorial flag and flushing the cached prefs writes it into this test's
            // save folder, so the reboot in Restart reads it and builds the home board, with the
            // hero at (2,-1).
            LocalDataHelper.Tutorial = false;
            CachedPlayerPrefs.Flush();
            Restart();

            Assert.Equal(new IsotopeHost.Vector2Int(2, -1), HeroCell);
            var menus = Board().Values.Select(tile => tile.TileAsset.TileType).ToList();
            // Each menu tile type is checked on its own against the list of resting tile types, so
            // one tile of each is enough and extra tiles of a type do no harm.
            foreach (var menu in new[] { TileType.House, TileType.Gift, TileType.Leaderboard, TileType.Achievements, TileType.LevelSelect })
            {
                Assert.Contains(menu, menus);
            }
            // Printed swaps Console.Out while the look command runs, so its report can be searched
            // as a plain string.
            var look = Printed(() => Session.Execute("look"));
            Assert.Contains("phase: Home", look);
            Assert.Contains("H", look);
        }

        [Fact]
        public void ArrowsAndSwipesHopOneTileOntoTilesOnlyAndASwipeDuringAHopIsBuffered()
        {
            // On the tutorial board no tile lies to the right of (1,-7), so this hop is refused
            // and the hero does not move.
            Run("right");
            Assert.Equal(new IsotopeHost.Vector2Int(1, -7), HeroCell);

            Run("up");
            Assert.Equal(new IsotopeHost.Vector2Int(1, -6), HeroCell);
            Run("swipe right");
            Assert.Equal(new IsotopeHost.Vector2Int(2, -6), HeroCell);

            // Holding the vertical axis for one frame and releasing it on the next starts a hop
            // that is still in the air; the swipe made then is buffered and carried out after it
            // lands, so the two hops together end at (2,-4).
            Input.SetAxis("Vertical", 1f);
            Session.Frame();
            Input.SetAxis("Vertical", 0f);
            Session.Frame();
            Assert.True(Hero.IsJumping);
            Run("swipe up");
            Assert.Equal(new IsotopeHost.Vector2Int(2, -4), HeroCell);
        }

        [Fact]
        public void StartedAsAPhoneASwipeIsAFingerThatHopsTheHeroThroughTheTouchHandler()
        {
            // The platform variable makes the rebooted host report Android, so the swipe goes
            // through the touch handler instead of the axes; Dispose clears the variable again for
            // the next test.
            Environment.SetEnvironmentVariable(Application.PlatformVariable, "Android");
            Restart();
            Assert.Equal(RuntimePlatform.Android, Application.platform);
            Run("swipe up");
            Assert.Equal(new IsotopeHost.Vector2Int(1, -6), HeroCell);
        }

        [Fact]
        public void HoppingOffTheHomeBoardStartsARunThatCountsAndCollapsesTheHome()
        {
            // Reaching the first Basic tile starts the run and counts one play in the saves.
            StartRun();

            Assert.Equal(1, LocalDataHelper.PlayCount);
            // Two seconds give the home board time to collapse, leaving only the 30 tiles of the
            // level 0 grid.
            Run("wait 2");
            Assert.DoesNotContain(Board().Values, tile => tile.TileAsset.TileType == TileType.Home);
            Assert.Equal(30, TileManager.Instance.CurrentTiles.Count);
            Assert.Equal(0, TileManager.Instance.Level);

            // A Blocking tile is a rock: once the hero stands just below it, a hop up toward it
            // leaves the hero on the same cell and alive. HopTo must succeed, so a rock with no
            // way to its lower cell fails the test here.
            var rock = Board().First(pair => pair.Value.TileAsset.TileType == TileType.Blocking).Key;
            Assert.True(HopTo(cell => cell.x == rock.x && cell.y == rock.y - 1));
            Run("up");
            Assert.Equal(new IsotopeHost.Vector2Int(rock.x, rock.y - 1), HeroCell);
            Assert.True(Hero.IsAlive);
        }

        [Fact]
        public void ThreeArtifactsLevelUpToANewGridAndOldGridsCollapse()
        {
            StartRun();
            // The first grid's cells are kept so later checks can show that none of its tiles
            // remain after the level goes up.
            var firstGrid = TileManager.Instance.CurrentTiles.Select(tile => Look.Cell(tile.transform.position)).ToList();

            // Half a second lets the pickup reach the score, the saved top score and the artifact
            // panel before they are read.
            CollectAnArtifact(0.5f);
            var score = ScoreOverlay.Instance.Score;
            Assert.True(score >= 1);
            Assert.Equal(score, CollectableManager.Instance.TotalArtifactsCollected);
            Assert.Equal(score.ToString(), GameObject.FindObjectsOfType<Text>().Single(t => t.name == "Score").text);
            Assert.Equal(score, LocalDataHelper.TopScoreChallenge);
            // The panel images are those named Artifact plus exactly one more character, sorted by
            // name, so index score-1 is the slot the pickup lit (opaque) while index 2, the third
            // slot, stays transparent.
            var panel = GameObject.FindObjectsOfType<Image>().Where(i => i.name.StartsWith("Artifact") && i.name.Length == 9).OrderBy(i => i.name).ToList();
            Assert.Equal(1f, panel[score - 1].canvasRenderer.GetAlpha());
            Assert.Equal(0f, panel[2].canvasRenderer.GetAlpha());

            Run("wait 0.1");
            // Collecting the rest of the first grid's artifacts raises the level; the new grid
            // puts three artifacts out, and CurrentTiles no longer holds any tile on a first-grid
            // cell.
            CollectTheGridsArtifacts();
            Assert.Equal(3, CollectableManager.Instance.Artifacts.Count);
            Assert.DoesNotContain(TileManager.Instance.CurrentTiles, tile => firstGrid.Contains(Look.Cell(tile.transform.position)));

            // Two more grids make three in all, three artifacts each, so the score reaches 3 × 3 =
            // 9 and no first-grid cell is left on the board.
            CollectTheGridsArtifacts();
            CollectTheGridsArtifacts();
            Assert.Equal(9, ScoreOverlay.Instance.Score);
            Assert.DoesNotContain(Board().Keys, cell => firstGrid.Contains(cell));
            // The Chaser camera must have followed the hero through the level changes to within 4
            // units.
            var chaser = GameObject.FindObjectOfType<Isotope.Components.Cameras.Chaser>();
            Assert.True(Vector3.Distance(chaser.transform.position, Hero.transform.position) < 4f);
        }

        [Fact]
        public void HoppingOffTheBoardOrStayingOnACrumblingTileIsAFallThatEndsTheRun()
        {
            StartRun();
            // Listen returns a list that fills in firing order with each event's data; the death's
            // data is cast to a DeathType.
            var heard = Listen(Events.Player.PlayerDeath, Events.Game.Defeat, Events.UI.ShowSummary);
            HopOffTheBoard();

            Assert.False(Hero.IsAlive);
            Assert.Equal(DeathType.Fall, (DeathType)heard[0].Value);
            // Within 3 seconds the defeat and the summary follow the death, in that order, and the
            // phase becomes Stopped.
            Run("wait 3");
            Assert.Equal(new[] { Events.Player.PlayerDeath, Events.Game.Defeat, Events.UI.ShowSummary }, heard.Select(e => e.Key));
            Assert.Equal(GamePhase.Stopped, GameManager.Instance.GamePhase);

            // After a restart the hero is left standing on the first grid without hopping; within
            // 4 seconds the tile under it crumbles and the hero is dead.
            Restart();
            StartRun();
            Run("wait 4");
            Assert.False(Hero.IsAlive);
        }

        [Fact]
        public void TheNextGridFollowsItsLayoutsRules()
        {
            // Builds level 2's grid straight from the factory, once for each seed from 0 to 19,
            // and checks the layout's rules on every result.
            var world = GameAssets.World;
            var layout = world.LayoutForLevel(2);
            var tiles = world.TileGroupForLevel(2, false).TileAssets;
            var dangerous = new[] { TileType.Blocking, TileType.Lethal, TileType.Tower };
            for (var seed = 0; seed < 20; seed++)
            {
                // Seeding Unity's Random makes each of the 20 placements repeatable, so a seed
                // that breaks a rule fails the same way on every run.
                UnityEngine.Random.InitState(seed);
                var grid = Isotope.Factory.TileStrategyFactory.AssignTilePlacementAssets(
                    Isotope.Factory.TileStrategyFactory.GetBottomToTop(null, layout.Dimensions), world, tiles, layout);
                var placed = grid.TilePlacements;
                // For every seed the placement at (2,0,3) is Blocking; it is left out of the
                // dangers counted below, so the Blocking range of 1 to 3 counts only the rolled
                // ones.
                Assert.Equal(TileType.Blocking, placed.Single(p => p.Position == new Vector3(2, 0, 3)).TileAsset.TileType);
                var dangers = placed.Where(p => p.Position != new Vector3(2, 0, 3) && dangerous.Contains(p.TileAsset.TileType)).ToList();
                Assert.InRange(dangers.Count(p => p.TileAsset.TileType == TileType.Blocking), 1, 3);
                Assert.InRange(dangers.Count(p => p.TileAsset.TileType == TileType.Lethal), 1, 2);
                Assert.InRange(placed.Count(p => p.TileAsset.TileType == TileType.Falling), 1, 4);
                // No danger lies on the first row, z 0, and no two dangers are closer than 1.5
                // units, which rules out neighbours side by side (1 unit) and diagonal (about 1.41
                // units).
                Assert.DoesNotContain(dangers, p => p.Position.z == 0);
                Assert.DoesNotContain(dangers, p => dangers.Any(q => q != p && Vector3.Distance(p.Position, q.Position) < 1.5f));
                Assert.False(grid.BossLevel);
                // Each grid is pooled before the next seed builds another.
                grid.Pool();
            }

            // Level 5's layout built with the boss tile group (true) gives a boss grid of 49
            // placements.
            var arena = world.LayoutForLevel(5);
            var boss = Isotope.Factory.TileStrategyFactory.AssignTilePlacementAssets(
                Isotope.Factory.TileStrategyFactory.GetBottomToTop(null, arena.Dimensions), world, world.TileGroupForLevel(5, true).TileAssets, arena);
            Assert.True(boss.BossLevel);
            Assert.Equal(49, boss.TilePlacements.Count);
        }
    }
}
