/*
 * Exercises hazards and enemies inside a booted game: lethal tiles, dragons, goblins, bosses,
 * fireflies, towers and their shots, fissures, shields and haste. The prepare step turns the
 * tutorials and the artifact hint off, so each test begins on the home board. Tests act there,
 * start a run with StartRun, or jump to a level with PlayLevel, which fires Retry. Turn makes a
 * tile a hazard, Strike lays hit areas over a character and WaitFor polls, all through the
 * session's frames. The last tests call factories and managers directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Isotope.Components;
using Isotope.Components.Characters;
using Isotope.Components.Collectables;
using Isotope.Components.Emoticons;
using Isotope.Components.Managers;
using Isotope.Components.Projectiles;
using Isotope.Components.Tiling;
using Isotope.Data.Assets;
using Isotope.Data.EventData.Tiling;
using Isotope.Factory;
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using IsotopeHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Cell = IsotopeHost.Vector2Int;

namespace Isotope.Tests
{
    /// <summary>
    /// Hazards and enemies, from the program's start: the jobs first, then the rules they rest on.
    /// Each test starts at the home board, whose path (x 2, from z -1 down to -8) never crumbles,
    /// so a hero can stand there while a hazard acts; a run at a level starts as a retry does.
    /// </summary>
    public class HazardTests : GameTest
    {
        public HazardTests() : base(() =>
        {
            LocalDataHelper.Tutorial = false;
            LocalDataHelper.ArtifactHint = false;
        })
        {
        }

        private static Cell At(int x, int z)
        {
            return new Cell(x, z);
        }

        /// <summary>Starts a run at a level, as the summary's retry or level select do.</summary>
        private void PlayLevel(int level)
        {
            // Retry carries level × 3, e.g. 15 for level 5. Frames run until SpawnPlayer is heard
            // or 600 frames pass, and then one more second passes before the level and the hero
            // are checked.
            var spawned = Listen(Events.Game.SpawnPlayer);
            EventManager.Global.Fire(Events.Game.Retry, level * 3);
            for (var frame = 0; frame < 600 && spawned.Count == 0; frame++)
            {
                Session.Frame();
            }
            Run("wait 1");
            Assert.Equal(level, TileManager.Instance.Level);
            Assert.True(Hero.IsAlive);
        }

        /// <summary>A pooled hit area put over a character for a moment, as a lethal tile puts one.</summary>
        private void Strike(Character target, BaseComponent owner = null, int areas = 1)
        {
            // Each area is taken from the Lethal pool with no damage type and set on the target's
            // position for a tenth of a second, then deactivated. Passing more than one area lays
            // several over the target at the same moment.
            var hits = new List<Collidable>();
            for (var i = 0; i < areas; i++)
            {
                var hit = ComponentManager.Instance.GetPooledComponent<Collidable>(PoolableType.Lethal);
                // The owner lets a test give the target its own area, or pass null for an area
                // that belongs to nobody.
                hit.Owner = owner;
                hit.DamageType = DamageType.None;
                hit.transform.position = target.transform.position;
                hits.Add(hit);
            }
            Run("wait 0.1");
            hits.ForEach(hit => hit.Deactivate());
        }

        private static List<T> Active<T>() where T : Component
        {
            return UnityEngine.Object.FindObjectsOfType<T>().ToList();
        }

        private static Cell CellOf(Component component)
        {
            return Look.Cell(component.transform.position);
        }

        private static string Bubbles()
        {
            // Look.Describe gives one line per object; only the bubble lines are kept and joined
            // with spaces, so a test can search for an emoticon's name and cell.
            return string.Join(" ", Look.Describe().Split('\n').Where(line => line.StartsWith("bubble:")));
        }

        private void WaitFor(Func<bool> condition, float seconds)
        {
            // Polls in 0.1-second waits, so 2 seconds allow up to 20 checks; the final assert
            // fails the test if the condition still does not hold.
            for (var time = 0f; time < seconds && !condition(); time += 0.1f)
            {
                Run("wait 0.1");
            }
            Assert.True(condition());
        }

        [Fact]
        public void ALethalTileKillsTheHeroStandingOnItAtItsDeadlyMoment()
        {
            StartRun();
            var board = Board();
            // Picks the first column x from 0 to 4 whose row 1 is Basic and whose row 2 can be
            // stood on, so the hero can hop up twice from row 0; First throws if no column
            // qualifies.
            var x = Enumerable.Range(0, 5).First(c => board[At(c, 1)].TileAsset.TileType == TileType.Basic && board[At(c, 2)].TileAsset.IsTraversable);
            Assert.True(HopTo(At(x, 0)));
            var spikes = At(x, 2);
            Turn(spikes, GameAssets.Spikes);
            Run("up");
            // The spikes are deadly while an active Collidable sits on their cell. Waiting for one
            // to appear and then to go means the hero's next hop lands at the start of a safe
            // stretch.
            Func<bool> deadly = () => Active<Collidable>().Any(area => CellOf(area).Equals(spikes));
            WaitFor(deadly, 2f);
            WaitFor(() => !deadly(), 1.5f);

            var heard = Listen(Events.Player.PlayerDeath, Events.Player.PlayerCollide);
            // The hero lands and lives through the rest of that stretch, then dies at the next
            // deadly moment.
            Run("up", "wait 1");
            Assert.Equal(spikes, HeroCell);
            Assert.True(Hero.IsAlive);
            WaitFor(() => !Hero.IsAlive, 2f);
            // heard[1] holds the collision's hit area, owned by the Lethal component on the spikes
            // and lying on their cell.
            Assert.Equal(DeathType.Melee, (DeathType)heard[0].Value);
            var area = (Collidable)heard[1].Value;
            Assert.IsType<Lethal>(area.Owner);
            Assert.Equal(spikes, CellOf(area));

            // Given another asset mid-cycle, the tile hurts no more.
            Turn(spikes, GameAssets.GridTiles[TileType.Basic]);
            Run("wait 4");
            Assert.False(deadly());
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void ADragonFliesInAtTheBoardsEdgeShootsAFireballAcrossAndFliesOut()
        {
            // The layout asset is shared, so its DragonChance is forced to 1 only while the level
            // is built and is set back in finally even if PlayLevel fails.
            var hills = GameAssets.World.LayoutForLevel(2);
            var chance = hills.DragonChance;
            hills.DragonChance = 1f;
            try
            {
                PlayLevel(2);
            }
            finally
            {
                hills.DragonChance = chance;
            }
            var dragon = Active<Dragon>().Single();
            WaitFor(() => Active<Projectile>().Any(shot => shot.Owner == dragon), 2f);
            // The dragon is not over any board cell, flies at height 0.5, and goes back to the
            // pool within three seconds.
            Assert.DoesNotContain(CellOf(dragon), Board().Keys);
            Assert.Equal(0.5f, dragon.transform.position.y);
            WaitFor(() => dragon.Pooled, 3f);
        }

        [Fact]
        public void CollectingAGoblinBagSpawnsAGoblinThatChasesTheHeroAndAttacksWhenClose()
        {
            // The bag lies one cell below the hero's start at (2,-1), so the first down hop
            // collects it and a goblin appears.
            CollectableManager.Instance.SpawnCollectable(Board()[At(2, -2)], CollectableType.GoblinBag);
            var heard = Listen(Events.Player.PlayerCollide);
            Run("down");
            var goblin = Active<Goblin>().Single();
            // Two more hops take the hero to (2,-4); half a second later the goblin is still on
            // the bag's cell, then it moves one cell toward the hero, shows an Evil bubble and
            // kills it.
            Run("down", "down", "wait 0.5");
            Assert.Equal(At(2, -2), CellOf(goblin));

            WaitFor(() => CellOf(goblin).Equals(At(2, -3)), 2f);
            WaitFor(() => Bubbles().Contains("Evil"), 2f);
            WaitFor(() => !Hero.IsAlive, 2f);
            // The one collision's area is owned by the goblin, which is then no longer active.
            Assert.Same(goblin, ((Collidable)heard.Single().Value).Owner);
            Assert.False(goblin.gameObject.activeSelf);
        }

        [Fact]
        public void TheBossComesWithAWarningAndALifeBarFallsToItsHitsAndDropsItsRewardAndTheLevelGoesOn()
        {
            // HitBoss carries the lives left after each strike, 2, 1 and 0 for three strikes, and
            // DefeatedBoss carries the boss itself.
            var heard = Listen(Events.Player.HitBoss, Events.Player.DefeatedBoss);
            PlayLevel(5);
            Assert.Equal("Beware!!", Shown("Message"));
            Assert.Equal("Stone Golem", Shown("BossName"));
            Assert.Contains("boss: Stone Golem, life 100%", Look.Describe());
            var boss = Active<Boss>().Single();
            WaitFor(() => boss.IsAlive, 1f);

            // One strike of three takes the life bar from 100% to 67% and shows a Pain bubble; the
            // 0.3-second waits put time between strikes.
            Strike(boss);
            Assert.Contains("boss: Stone Golem, life 67%", Look.Describe());
            Assert.Contains("bubble: Pain", Bubbles());
            Run("wait 0.3");
            Strike(boss);
            Run("wait 0.3");
            Strike(boss);
            Assert.Equal(new object[] { 2, 1, 0, boss }, heard.Select(e => e.Value));
            Assert.Equal("Stone Golem\nDefeated!", Shown("Message"));
            // Before the reward drops, the first tile near the boss in the grid's plan crumbles
            // away, as one does after a hop.
            var fallen = TileManager.Instance.CurrentTiles.First(t => t.TileAsset.CanPlaceCollectable && !CellOf(t).Equals(HeroCell) && !CellOf(t).Equals(CellOf(boss)) && (t.transform.position - boss.SnapPosition).magnitude <= 2f);
            // Deactivate is fired both on the global manager with the tile as data and on the
            // tile's own manager.
            EventManager.Global.Fire(Events.Tiles.Deactivate, fallen);
            fallen.LocalEventManager.Fire(Events.Tiles.Deactivate);

            Run("wait 3");
            // Only drops within 3 units of the boss's snap position are counted, with height
            // ignored by Y(0); despite the fallen tile they are three artifacts and one bounty,
            // and the boss line is gone from the description.
            var drops = Active<Collectable>().Where(c => (c.transform.position - boss.SnapPosition).Y(0).magnitude < 3f).ToList();
            Assert.Equal(3, drops.Count(c => c.CollectableType == CollectableType.Artifact));
            Assert.Single(drops, c => c.CollectableType == CollectableType.Bounty);
            Assert.DoesNotContain("boss:", Look.Describe());
            // Up to three pickups; the loop stops early once the level leaves 5, and two seconds
            // later it must be 6.
            for (var i = 0; i < 3 && TileManager.Instance.Level == 5; i++)
            {
                var artifacts = CollectableManager.Instance.Artifacts.Select(CellOf).ToList();
                Assert.True(HopTo(cell => artifacts.Contains(cell)));
            }
            Run("wait 2");
            Assert.Equal(6, TileManager.Instance.Level);
        }

        [Fact]
        public void AFireflyWandersAndGivesTheHeroItsPowerUpUntilItExpires()
        {
            StartRun();
            // Only the wing firefly can spawn, so its power-up is the one checked.
            CollectableManager.Instance.FireFlies = new List<FireFlyAsset> { GameAssets.WingFly };
            // next is a Basic tile one step from the hero, a Manhattan distance of 1, so reaching
            // it takes a single hop.
            var next = Board().First(pair => pair.Value.TileAsset.TileType == TileType.Basic && Math.Abs(pair.Key.x - HeroCell.x) + Math.Abs(pair.Key.y - HeroCell.y) == 1);
            var firefly = (FireFly)CollectableManager.Instance.SpawnCollectable(next.Value, CollectableType.FireFly);
            var start = firefly.transform.position;
            // The firefly wanders: after 0.3 seconds it is no longer where it spawned.
            Run("wait 0.3");
            Assert.NotEqual(start, firefly.transform.position);

            var heard = Listen(Events.Player.PlayerDeath);
            Assert.True(HopTo(next.Key));
            Assert.True(firefly.Pooled);
            Assert.True(Hero.IsFlying);
            Assert.Contains(", alive, Wings", Look.Describe());
            // With wings the hero survives hopping off the board and stays off its cells; when the
            // power-up runs out, within 8 seconds, the hero dies by a fall, the only death heard.
            HopOffTheBoard();
            Run("wait 2");
            Assert.True(Hero.IsAlive);
            Assert.False(Board().ContainsKey(HeroCell));

            WaitFor(() => !Hero.IsAlive, 8f);
            Assert.Equal(DeathType.Fall, (DeathType)heard.Single().Value);
        }

        [Fact]
        public void AnEmoticonAppearsOverTheHeroAndGoesBackToThePool()
        {
            // Collecting the bag at (2,-2) raises a Money bubble on that cell, parented to the
            // hero; within a second it is pooled and no emoticon is active.
            CollectableManager.Instance.SpawnCollectable(Board()[At(2, -2)], CollectableType.Bag);
            Run("down");
            var bubble = Active<Emoticon>().Single();
            Assert.Contains("bubble: Money at 2,-2", Bubbles());
            Assert.Same(bubble, Hero.GetComponentInChildren<Emoticon>());
            Run("wait 1");
            Assert.True(bubble.Pooled);
            Assert.Empty(Active<Emoticon>());
        }

        [Fact]
        public void ADeathTakesTheDeathPhoto()
        {
            StartRun();
            var heard = Listen(Events.Player.DeathShot);
            HopOffTheBoard();
            Assert.False(Hero.IsAlive);
            // The DeathShot data is a render texture the size of the screen; once the photo is
            // taken the main camera no longer renders into a texture.
            var photo = (RenderTexture)heard.Single().Value;
            Assert.Equal(new[] { Screen.width, Screen.height }, new[] { photo.width, photo.height });
            Assert.Null(Camera.main.targetTexture);
            // The camera draws every layer again, the UI's layer 5 among them.
            Assert.Equal(-1, Camera.main.cullingMask);
        }

        [Fact]
        public void ALinearTowerShootsAlongItsColumnWhenTheHeroStepsInRange()
        {
            // A cannon on (2,-6) of the home path: one hop down to (2,-2) is out of its range, so
            // no shot appears; a second hop to (2,-3) draws a shot on the cannon's x, and it kills
            // the hero as a projectile death.
            var tower = Turn(At(2, -6), GameAssets.Cannon);
            var heard = Listen(Events.Player.PlayerDeath);
            Run("down");
            Run("wait 1");
            Assert.Empty(Active<Projectile>());

            Run("down", "wait 0.3");
            Assert.Equal(tower.transform.position.x, Active<Projectile>().Single().transform.position.x);
            WaitFor(() => !Hero.IsAlive, 2f);
            Assert.Equal(DeathType.Projectile, (DeathType)heard.Single().Value);
            Assert.Contains("bubble: Evil at 2,-6", Bubbles());
            Run("wait 0.5");
            Assert.Empty(Active<Projectile>());
        }

        [Fact]
        public void ATrajectoryTowerLobsAtTheHerosTileAndAGrenadeThatMissesGoesBackToThePool()
        {
            // A mortar on (2,-6): two hops down to (2,-3) draw no grenade; a third hop brings the
            // hero in range and a hop straight back up makes the grenade miss and return to the
            // pool.
            Turn(At(2, -6), GameAssets.Mortar);
            var heard = Listen(Events.Player.PlayerDeath);
            Run("down", "down");
            Assert.Empty(Active<Grenade>());

            Run("down");
            Run("up");
            var grenade = Active<Grenade>().Single();
            WaitFor(() => grenade.Pooled, 2f);
            Assert.True(Hero.IsAlive);

            // Two seconds later the hero hops back into range and stays, so the next grenade
            // freezes and kills it; the first grenade is still pooled afterwards.
            Run("wait 2", "down");
            WaitFor(() => !Hero.IsAlive, 2f);
            Assert.Equal(DeathType.Freeze, (DeathType)heard.Single().Value);
            Run("wait 0.5");
            Assert.True(grenade.Pooled);
        }

        [Fact]
        public void AnAutoShootingTowerFiresOnALoopWhileTheHeroIsInRangeAndItsShotsFizzleBackToThePool()
        {
            // A turret on (3,-6), beside the path; three hops down put the hero at (2,-4), in its
            // range.
            Turn(At(3, -6), GameAssets.Turret);
            Run("down", "down", "down");
            var launches = 0;
            var flying = false;
            // Over 420 frames a launch is counted each time a shot appears after a frame with
            // none; every shot must be on x 3, and at least two launches show the turret firing on
            // a loop while the hero stays alive.
            for (var frame = 0; frame < 7 * 60; frame++)
            {
                Session.Frame();
                var shot = Active<Projectile>().SingleOrDefault();
                if (shot != null && !flying)
                {
                    launches++;
                    Assert.Equal(3, CellOf(shot).x);
                }
                flying = shot != null;
            }
            Assert.True(launches >= 2);
            Assert.True(Hero.IsAlive);

            // A second launch of a shot in flight leaves its flight alone: it still fizzles back.
            var stray = ComponentManager.Instance.GetPooledComponent<Projectile>(PoolableType.Projectile);
            stray.transform.position = new Vector3(-20f, 0f, -20f);
            stray.LocalEventManager.Fire(Events.Projectile.Launch, Vector3.left);
            stray.LocalEventManager.Fire(Events.Projectile.Launch, Vector3.left);
            WaitFor(() => stray.Pooled, 4f);
        }

        [Fact]
        public void AHitCountsOnceFromSomeoneElsesHitAreaAndNotThroughAShield()
        {
            var heard = Listen(Events.Player.PlayerDeath, Events.Player.PlayerCollide);
            // The hero's own area does nothing, and after the shield is collected a strike from
            // nobody is blocked, so neither a death nor a collision is heard.
            Strike(Hero, Hero);
            EventManager.Global.Fire(Events.PowerUps.Collect, GameAssets.Shield);
            Strike(Hero);
            Assert.True(Hero.IsAlive);
            Assert.Empty(heard);

            // After the haste pickup, two areas at once and then one more strike kill the hero and
            // give exactly one death and one collision, in that order.
            EventManager.Global.Fire(Events.PowerUps.Collect, GameAssets.Haste);
            Strike(Hero, null, 2);
            Strike(Hero);
            Assert.False(Hero.IsAlive);
            Assert.Equal(new[] { Events.Player.PlayerDeath, Events.Player.PlayerCollide }, heard.Select(e => e.Key));
        }

        [Fact]
        public void ANewStartLeavesNoDeadlyAreaNorAnAimingTowerBehind()
        {
            // Spikes on (2,-3) and a mortar on (2,-5); the mortar listens for Moved, and the
            // spikes make a hit area within 3 seconds.
            Turn(At(2, -3), GameAssets.Spikes);
            var mortar = Turn(At(2, -5), GameAssets.Mortar).GetComponent<Tower>();
            Assert.Contains(Events.Player.Moved, mortar.GlobalSubscribedEvents);
            WaitFor(() => Active<Collidable>().Any(), 3f);

            // Retry with 0 restarts the game; 1.5 seconds later no hit area is left and the mortar
            // no longer listens for Moved.
            EventManager.Global.Fire(Events.Game.Retry, 0);
            Run("wait 1.5");
            Assert.Empty(Active<Collidable>());
            Assert.DoesNotContain(Events.Player.Moved, mortar.GlobalSubscribedEvents);
        }

        [Fact]
        public void EachDragonLandsJustOffTheEdgeItsFireballCrosses()
        {
            var layout = ScriptableObject.CreateInstance<WorldLayoutAsset>();
            layout.DragonChance = 1f;
            // A 5 × 6 bottom-to-top grid; onBoard holds strictly inside it, x between 0 and 5 and
            // z between 0 and 6.
            var grid = TileStrategyFactory.GetBottomToTop(null, new Vector3(5, 0, 6));
            Func<Vector3, bool> onBoard = p => p.x > 0 && p.x < 5 && p.z > 0 && p.z < 6;
            var landed = new Dictionary<Dragon, Vector3>();
            foreach (var asset in GameAssets.Dragons)
            {
                // Each spawn is given only one asset, so each new dragon is paired with that
                // asset's fire direction.
                MonsterManager.Instance.SpawnDragon(layout, grid, new List<DragonAsset> { asset });
                var dragon = Active<Dragon>().Single(d => !landed.ContainsKey(d));
                landed[dragon] = asset.ProjectileDirection;
            }
            Run("wait 1.2");
            foreach (var dragon in landed)
            {
                var position = dragon.Key.transform.position;
                Assert.False(onBoard(position));
                // Each dragon lands off the board, and two units along its fire direction lie on
                // it, so its fireball crosses the board.
                Assert.True(onBoard(position + 2f * dragon.Value), position + " firing " + dragon.Value);
            }
            grid.Pool();
        }

        [Fact]
        public void AGoblinBagIsRolledInsteadOfABagOnSomeGridsPastLevelTen()
        {
            // After the run reaches level 11, 60 grids of that level are rolled and given
            // collectables; across them both goblin bags and bags appear, and no bounty.
            PlayLevel(11);
            var world = GameAssets.World;
            var layout = world.LayoutForLevel(11);
            var rolled = new List<CollectableType>();
            for (var i = 0; i < 60; i++)
            {
                var grid = TileStrategyFactory.AssignTilePlacementAssets(
                    TileStrategyFactory.GetBottomToTop(null, layout.Dimensions), world, world.TileGroupForLevel(11, false).TileAssets, layout);
                CollectableManager.Instance.AssignCollectables(grid);
                rolled.AddRange(grid.TilePlacements.Select(p => p.CollectableType));
                grid.Pool();
            }
            Assert.Contains(CollectableType.GoblinBag, rolled);
            Assert.Contains(CollectableType.Bag, rolled);
            Assert.DoesNotContain(CollectableType.Bounty, rolled);
        }

        [Fact]
        public void ABossStrikesWithTheAttackItsAssetNames()
        {
            var heard = Listen(Events.Player.PlayerCollide);
            Run("down");
            // A swipe boss spawns on (2,-5) while the hero stands on (2,-2); its attack's area
            // lands on the hero's cell and comes from the Swipe pool.
            EventManager.Global.Fire(Events.Game.SpawnBoss, new SpawnBoss { Position = Board()[At(2, -5)].transform.position, BossAsset = GameAssets.SwipeBoss });
            WaitFor(() => !Hero.IsAlive, 8f);
            var swipe = (Collidable)heard.Single().Value;
            Assert.Equal(PoolableType.Swipe, swipe.Type);
            Assert.Equal(HeroCell, CellOf(swipe));
            Assert.Contains("bubble: Evil at 2,-3", Bubbles());
        }

        [Fact]
        public void ABossKilledBeforeItsBlowFallsStrikesNoMore()
        {
            Run("down");
            EventManager.Global.Fire(Events.Game.SpawnBoss, new SpawnBoss { Position = Board()[At(2, -5)].transform.position, BossAsset = GameAssets.Boss });
            var boss = Active<Boss>().Single();
            // Once an attack is under way, as many strikes as the asset's hitpoints kill the boss;
            // for the next 90 frames no explosion appears and the hero lives.
            WaitFor(() => boss.AttackCoroutine != null, 6f);
            Strike(boss, null, GameAssets.Boss.Hitpoints);
            Assert.False(boss.IsAlive);
            for (var frame = 0; frame < 90; frame++)
            {
                Session.Frame();
                Assert.Empty(Active<Explosion>());
            }
            Assert.True(Hero.IsAlive);
        }

        [Fact]
        public void AFissureRunsAsFarAsItsRangeThenGoesBackToThePool()
        {
            var fissures = ComponentManager.Instance.GetPooledComponent<FissureArray>(PoolableType.FissureArray);
            fissures.transform.position = Board()[At(2, -2)].transform.position;
            // Vector3.back lowers z, so from (2,-2) a range of 3 cracks (2,-2), (2,-3) and (2,-4),
            // and the array is pooled within 90 frames.
            fissures.Direction = Vector3.back;
            fissures.Range = 3;
            fissures.Spawn();
            var cracked = new HashSet<Cell>();
            for (var frame = 0; frame < 90; frame++)
            {
                Session.Frame();
                cracked.UnionWith(Active<Explosion>().Select(CellOf));
            }
            Assert.Equal(new[] { At(2, -2), At(2, -3), At(2, -4) }, cracked.OrderByDescending(c => c.y));
            Assert.True(fissures.Pooled);
        }

        [Fact]
        public void HasteShortensTheHopsUntilItExpires()
        {
            // hop presses down for one frame, counts the frames while the hero is in the air, then
            // waits 0.2 seconds so the next press starts a fresh hop.
            Func<int> hop = () =>
            {
                Input.SetAxis("Vertical", -1f);
                Session.Frame();
                Input.SetAxis("Vertical", 0f);
                var frames = 0;
                for (; Hero.IsJumping; frames++)
                {
                    Session.Frame();
                }
                Run("wait 0.2");
                return frames;
            };
            var plain = hop();
            EventManager.Global.Fire(Events.PowerUps.Collect, GameAssets.Haste);
            // With haste a hop takes at most 70% of the plain frame count, e.g. 14 of 20; 8
            // seconds later haste has run out and a hop is back within one frame of the plain one.
            Assert.InRange(hop(), 1, plain * 0.7);
            Run("wait 8");
            Assert.InRange(hop(), plain - 1, plain + 1);
        }
    }
}
