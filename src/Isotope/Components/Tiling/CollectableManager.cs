/*
 * Tracks and places the collectables of each level: artifacts, gold, a ghost spot and fireflies.
 * AssignCollectables marks TilePlacement entries with a CollectableType. It floods outward from
 * the first placement to find a long walkable path, spreads the artifacts over a window of that
 * path, then adds optional gold, a ghost marker and sometimes a firefly. SpawnCollectable
 * separately takes pooled components onto tiles and records artifacts. Global events drive
 * collection, the level-up after ArtifactsPerLevel artifacts, resets and a firefly spawn loop
 * during boss fights. The scratch lists and counters are shared by these methods, and each build
 * step clears the list it fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Isotope.Components.Animator;
using Isotope.Components.Collectables;
using Isotope.Components.Managers;
using Isotope.Components.Social;
using Isotope.Data.Assets;
using Isotope.Data.Flyweights;
using Isotope.Helpers;
using Wait = Isotope.Helpers.Constants.Wait;
using Isotope.Helpers.Enums;

using UnityEngine;

using Random = UnityEngine.Random;
using Isotope.Data.EventData.Social;
using Isotope.Data.EventData.Tiling;

namespace Isotope.Components.Tiling
{
    public class CollectableManager : BaseComponent
    {
        /// <summary>
        /// Set in Awake; the latest instance to wake replaces any earlier one.
        /// </summary>
        public static CollectableManager Instance { get; private set; }

        /// <summary>
        /// Holds artifacts spawned and not yet collected. CollectArtifact counts only artifacts
        /// found here.
        /// </summary>
        private readonly List<Artifact> _artifacts = new List<Artifact>(3);

        /// <summary>
        /// Counts toward the current level only; it goes back to zero at each level-up and on game
        /// reset.
        /// </summary>
        public int ArtifactsCollected { get; private set; }
        /// <summary>
        /// Keeps counting across levels until GameReset.
        /// </summary>
        public int TotalArtifactsCollected { get; private set; }

        public List<Artifact> Artifacts { get { return _artifacts; } }

        private static readonly int[] EventTypes =
        {
            Events.Collectable.Collect, Events.Game.Reset, Events.Game.SpawnBoss,
            Events.Player.PlayerDeath, Events.Player.DefeatedBoss, Events.Game.Focus, Events.Options.Reminders
        };

        protected override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        public override void SubscribeEvents()
        {
            EventManager.Global.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.Game.Reset:
                    GameReset();
                    break;
                case Events.Collectable.Collect:
                    Collect(data as Collectable);
                    break;
                case Events.Game.SpawnBoss:
                    // Stopping first keeps a repeated SpawnBoss from leaving an earlier spawn loop
                    // running with no handle left to stop it.
                    StopFireflies();
                    FireflyCoroutine = StartCoroutine(SpawnFireflies());
                    break;
                // A death or a boss win ends the firefly loop that SpawnBoss started.
                case Events.Player.PlayerDeath:
                case Events.Player.DefeatedBoss:
                    StopFireflies();
                    break;
                case Events.Options.Reminders:
                    if (LocalDataHelper.Reminders)
                    {
                        SetNotification();
                    }
                    else
                    {
                        ClearNotification();
                    }
                    break;
            }
        }

        /// <summary>
        /// Puts the run back to its starting state: firefly spacing, the once-per-run chest flag,
        /// both artifact counters and the spawn index are zeroed, and any firefly loop stops.
        /// </summary>
        private void GameReset()
        {
            lastFireflyLevel = 0;
            chestSpawned = false;
            TotalArtifactsCollected = 0;
            ArtifactsCollected = 0;
            artifactSpawnIndex = 0;
            // Each tracked artifact is deactivated before the list is cleared, since after Clear
            // this class holds no reference to them.
            for (int i = 0; i < _artifacts.Count; i++)
            {
                _artifacts[i].Deactivate();
            }
            _artifacts.Clear();
            StopFireflies();
        }

        /// <summary>
        /// Dispatches on CollectableType and casts to the matching component; types without a case,
        /// such as Ghost, are ignored.
        /// </summary>
        private void Collect(Collectable collectable)
        {
            switch (collectable.CollectableType)
            {
                case CollectableType.Artifact:
                    CollectArtifact(collectable as Artifact);
                    break;
                case CollectableType.Chest:
                case CollectableType.Bag:
                case CollectableType.GoblinBag:
                case CollectableType.Bounty:
                    CollectGold(collectable as Gold);
                    break;
                case CollectableType.FireFly:
                    CollectFireFly(collectable as FireFly);
                    break;
            }
        }

        private void CollectGold(Gold gold)
        {
            // Collecting a chest pushes the next gift further out: the duration is multiplied by
            // GiftNextDurationFactor, truncated to int and capped at GiftMaxDuration. For example,
            // a duration of 100 with a factor of 1.5 becomes 150 unless the cap is lower.
            if (gold.CollectableType == CollectableType.Chest)
            {
                LocalDataHelper.LastGiftCollected = DateTime.Now;
                var nextGiftDuration = (int) (LocalDataHelper.NextGiftDuration*Constants.Collectables.GiftNextDurationFactor);
                LocalDataHelper.NextGiftDuration = Math.Min(Constants.Collectables.GiftMaxDuration, nextGiftDuration);
                if (LocalDataHelper.Reminders)
                {
                    SetNotification();
                }
            }
            // Every gold type, chest included, reports its amount through ModifyGold. GiftTree
            // listens for this to refresh its gold hint.
            EventManager.Global.Fire(Events.Game.ModifyGold, gold.GoldRandom);
        }

        private void SetNotification()
        {
        }

        private void ClearNotification()
        {
        }

        private void CollectArtifact(Artifact artifact)
        {
            // Contains makes collection idempotent: a second Collect for the same artifact finds
            // it already removed and changes nothing.
            if (_artifacts.Contains(artifact))
            {
                TotalArtifactsCollected++;
                ArtifactsCollected++;
                _artifacts.Remove(artifact);
                artifact.Deactivate();
                // Reaching ArtifactsPerLevel zeroes the level counter and the spawn index, clears
                // the artifact hint flag and fires LevelUp; TotalArtifactsCollected is left alone.
                if (ArtifactsCollected == Constants.Tiles.ArtifactsPerLevel)
                {
                    if (LocalDataHelper.ArtifactHint)
                    {
                        LocalDataHelper.ArtifactHint = false;
                    }
                    ArtifactsCollected = 0;
                    artifactSpawnIndex = 0;
                    EventManager.Global.Fire(Events.Game.LevelUp);
                }
            }
        }

        public void CollectFireFly(FireFly firefly)
        {
            // The firefly is removed, then its asset's PowerUpAsset is sent with PowerUps.Collect.
            firefly.Destroy();
            EventManager.Global.Fire(Events.PowerUps.Collect, firefly.FireFlyAsset.PowerUpAsset);
        }

        /// <summary>
        /// Takes a pooled ghost, parents it to the tile at its origin with unit scale, then hands
        /// it its data through the ghost's own event manager.
        /// </summary>
        public void SpawnGhost(Tile tile, GhostData ghostData)
        {
            var ghost = ComponentManager.Instance.GetPooledComponent<Ghost>(PoolableType.Ghost);
            ghost.transform.SetParent(tile.transform);
            ghost.transform.localPosition = Vector3.zero;
            ghost.transform.localScale = Vector3.one;
            ghost.LocalEventManager.Fire(Events.Ghost.SetGhostData, ghostData);
        }

        /// <summary>
        /// Takes a pooled component for the type and places it on the tile. Artifact and
        /// BossArtifact share the Artifact pool and both join _artifacts, so either one can be
        /// collected and counted. Gold types are parented at the tile origin, while a firefly is
        /// only moved to the tile's world position. Types without a case, such as Ghost or None,
        /// return null.
        /// </summary>
        public Collectable SpawnCollectable(Tile tile, CollectableType collectableType)
        {
            switch (collectableType)
            {
                case CollectableType.Artifact:
                case CollectableType.BossArtifact:
                    var artifact = ComponentManager.Instance.GetPooledComponent<Artifact>(PoolableType.Artifact);
                    _artifacts.Add(artifact);
                    artifact.transform.SetParent(tile.transform);
                    artifact.transform.localPosition = artifact.Offset;
                    // Post-increment: the first artifact after a level-up or reset gets index 0
                    // and the next gets 1.
                    artifact.LocalEventManager.Fire(Events.Collectable.SetArtifactIndex, artifactSpawnIndex++);

                    if (collectableType == CollectableType.BossArtifact)
                    {
                        // Boss artifacts also play a particle effect at the tile's world position;
                        // the particle is not parented to the tile.
                        var particle = ComponentManager.Instance.GetPooledComponent<ParticleAnimator>(PoolableType.ArtifactParticles);
                        particle.transform.position = tile.transform.position;
                        particle.Play(false);
                    }
                    return artifact;
                case CollectableType.Chest:
                    // The flag is set at spawn time, and from then on AssignCollectables chooses
                    // no other chest for the rest of the run.
                    chestSpawned = true;
                    var chest = ComponentManager.Instance.GetPooledComponent<Gold>(PoolableType.Chest);
                    chest.transform.SetParent(tile.transform);
                    chest.transform.localPosition = Vector3.zero;
                    return chest;
                case CollectableType.Bounty:
                    var bounty = ComponentManager.Instance.GetPooledComponent<Gold>(PoolableType.Bounty);
                    bounty.transform.SetParent(tile.transform);
                    bounty.transform.localPosition = Vector3.zero;
                    return bounty;
                case CollectableType.Bag:
                    var bag = ComponentManager.Instance.GetPooledComponent<Gold>(PoolableType.Bag);
                    bag.transform.SetParent(tile.transform);
                    bag.transform.localPosition = Vector3.zero;
                    return bag;
                case CollectableType.GoblinBag:
                    var goblinBag = ComponentManager.Instance.GetPooledComponent<Gold>(PoolableType.GoblinBag);
                    goblinBag.transform.SetParent(tile.transform);
                    goblinBag.transform.localPosition = Vector3.zero;
                    return goblinBag;
                case CollectableType.FireFly:
                    var firefly = ComponentManager.Instance.GetPooledComponent<FireFly>(PoolableType.FireFly);
                    // The firefly is not parented. Its position comes from the tile's world
                    // position, adjusted through Y() with the firefly's vertical offset.
                    firefly.transform.position = tile.transform.position.Y(firefly.Offset.y);
                    // Each firefly gets an asset drawn at random from FireFlies.
                    firefly.LocalEventManager.Fire(Events.FireFly.SetFireFlyAsset, FireFlies.Random());
                    return firefly;
            }
            return null;
        }

        /// <summary>
        /// Returns the first traversable placement at the position, or null when there is none.
        /// </summary>
        private TilePlacement FindTile(List<TilePlacement> tiles, Vector3 position)
        {
            for (int i = 0; i < tiles.Count; i++)
            {
                if (tiles[i].Position == position && tiles[i].TileAsset.IsTraversable)
                {
                    return tiles[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Linear scan of the flood so far. It serves as the visited check, so no position enters
        /// tileMaps twice.
        /// </summary>
        private bool HasTileMapAtPosition(Vector3 position)
        {
            for (int i = 0; i < tileMaps.Count; i++)
            {
                if (tileMaps[i].Position == position)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only traversable placements match, so non-traversable tiles stop the flood in
        /// BuildTileMap. Unity's Vector3 == compares approximately, not bit for bit.
        /// </summary>
        private TilePlacement GetTileAtPosition(List<TilePlacement> tilePlacements, Vector3 position)
        {
            for (int i = 0; i < tilePlacements.Count; i++)
            {
                var tile = tilePlacements[i];
                if (tile.TileAsset.IsTraversable)
                {
                    if (tile.Position == position)
                    {
                        return tile;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike the lookups above, this one ignores traversability. It returns -1 when no
        /// placement matches.
        /// </summary>
        private int IndexOfPosition(List<TilePlacement> tilePlacements, Vector3 position)
        {
            for (int i = 0; i < tilePlacements.Count; i++)
            {
                if (tilePlacements[i].Position == position)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Finds a tileMap exactly one unit away whose Counter is smaller, taking the first in list
        /// order. In a breadth-first flood, neighbouring distances differ by at most one, so this
        /// is a step one tile nearer the start. When none qualifies, a new TileMap is returned.
        /// </summary>
        private TileMap GetNextTileMap(List<TileMap> tileMaps, TileMap currentTileMap)
        {
            for (int i = 0; i < tileMaps.Count; i++)
            {
                if ((currentTileMap.Position - tileMaps[i].Position).magnitude == 1f)
                {
                    if (tileMaps[i].Counter < currentTileMap.Counter)
                    {
                        return tileMaps[i];
                    }
                }
            }
            return new TileMap();
        }

        /// <summary>
        /// Scratch state for path building. tileMaps is the flood result. tilePathIndex holds the
        /// TilePlacements indices of the chosen path. placeableTilesIndex holds the indices still
        /// free for gold, the ghost and fireflies.
        /// </summary>
        private readonly List<TileMap> tileMaps = new List<TileMap>(50);
        private readonly List<int> tilePathIndex = new List<int>(50);
        /// <summary>
        /// Filled and returned by GetBossArtifactPlacement.
        /// </summary>
        private readonly List<int> bossArtifactIndex = new List<int>(4);
        private int artifactSpawnIndex;
        private readonly List<int> placeableTilesIndex = new List<int>(50);

        /// <summary>
        /// Breadth-first flood from the first placement's position. tileMaps doubles as the queue,
        /// since the loop reads entries while appending to them, and each new entry's Counter is
        /// its parent's plus one. A neighbour is taken when it is traversable, passes the safe or
        /// dangerous placement test and is not yet in tileMaps. The start is added without any
        /// placement test. maxCounter ends as the largest distance reached.
        /// </summary>
        private void BuildTileMap(TileStrategy tileStrategy, bool safe)
        {
            tileMaps.Clear();
            maxCounter = 0;
            tileMaps.Add(new TileMap() {Counter = 0, Position = tileStrategy.TilePlacements[0].Position});
            for (int i = 0; i < tileMaps.Count; i++)
            {
                TileMap tileMap = tileMaps[i];

                for (int j = 0; j < nextDirection.Count; j++)
                {
                    TilePlacement tile = GetTileAtPosition(tileStrategy.TilePlacements, tileMap.Position + nextDirection[j]);

                    if (tile != null)
                    {
                        if( (safe ? tile.TileAsset.CanPlaceCollectable : tile.TileAsset.CanDangerouslyPlaceCollectable))
                        {
                            if(!HasTileMapAtPosition(tile.Position))
                            {
                                tileMaps.Add(new TileMap() {Counter = tileMap.Counter + 1, Position = tile.Position});
                                maxCounter = Math.Max(maxCounter, tileMap.Counter + 1);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks back from the last tileMap, which breadth-first order makes a farthest one, toward
        /// the start, recording each step's TilePlacements index. With maxCounter 3 it records the
        /// tiles at distances 3, 2 and 1 and then stops at distance 0. So the start is never
        /// included, and the list runs from farthest to nearest.
        /// </summary>
        private void BuildTileIndex(TileStrategy tileStrategy)
        {
            tilePathIndex.Clear();
            TileMap tileMapLast = tileMaps[tileMaps.Count-1];
            for (int i = 0; i < maxCounter; i++)
            {
                tilePathIndex.Add(IndexOfPosition(tileStrategy.TilePlacements, tileMapLast.Position));
                tileMapLast = GetNextTileMap(tileMaps, tileMapLast);
                if(tileMapLast.Counter == 0)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// The safe flood comes first. The flood is repeated with dangerous placement allowed only
        /// when the safe path is shorter than ArtifactsPerLevel.
        /// </summary>
        private void BuildTilePath(TileStrategy tileStrategy)
        {
            BuildTileMap(tileStrategy, true);
            BuildTileIndex(tileStrategy);
            if(tilePathIndex.Count < Constants.Tiles.ArtifactsPerLevel)
            {
                BuildTileMap(tileStrategy, false);
                BuildTileIndex(tileStrategy);
            }
        }

        /// <summary>
        /// Fallback path: every CanPlaceCollectable placement in list order, with connectivity
        /// ignored.
        /// </summary>
        private void BuildAllTilePathIndex(List<TilePlacement> tilePlacements)
        {
            tilePathIndex.Clear();
            for (int i = 0; i < tilePlacements.Count; i++)
            {
                if(tilePlacements[i].TileAsset.CanPlaceCollectable)
                {
                    tilePathIndex.Add(i);
                }
            }
        }

        /// <summary>
        /// The wider pool of CanDangerouslyPlaceCollectable placements, used together with the
        /// fallback path.
        /// </summary>
        private void BuildAllPlaceableTileIndex(List<TilePlacement> tilePlacements)
        {
            placeableTilesIndex.Clear();
            for (int i = 0; i < tilePlacements.Count; i++)
            {
                if(tilePlacements[i].TileAsset.CanDangerouslyPlaceCollectable)
                {
                    placeableTilesIndex.Add(i);
                }
            }
        }

        public void AssignCollectables(TileStrategy tileStrategy)
        {
            if(tileStrategy.BossLevel)
            {
                BuildAllTilePathIndex(tileStrategy.TilePlacements);
            }
            else
            {
                BuildTilePath(tileStrategy);
            }

            // Free placements start as the safe set; the dangerous set replaces it below only when
            // the path is too short.
            placeableTilesIndex.Clear();
            for (int i = 0; i < tileStrategy.TilePlacements.Count; i++)
            {
                if(tileStrategy.TilePlacements[i].TileAsset.CanPlaceCollectable)
                {
                    placeableTilesIndex.Add(i);
                }
            }

            // If the path is still too short after the dangerous flood, both lists fall back to
            // whole-board scans that ignore connectivity.
            if(tilePathIndex.Count < Constants.Tiles.ArtifactsPerLevel)
            {
                BuildAllTilePathIndex(tileStrategy.TilePlacements);
                BuildAllPlaceableTileIndex(tileStrategy.TilePlacements);
            }

            if(!tileStrategy.BossLevel)
            {
                ArtifactRandomiser.Clear();
                // On ordinary levels a window of ArtifactsPerLevel + 1 consecutive path entries is
                // taken from a random start and shuffled, and ArtifactsPerLevel of them receive
                // artifacts. For example, with 10 entries and ArtifactsPerLevel of 3, the start is
                // (6).Below() and entries start to start+3 are taken; even a start of 6 would end
                // at the last entry, 9. When the path is no longer than that, the whole path is
                // used.
                if(tilePathIndex.Count - Constants.Tiles.ArtifactsPerLevel - 1 > 0)
                {
                    int rand = (tilePathIndex.Count - Constants.Tiles.ArtifactsPerLevel - 1).Below();
                    for (int i = 0; i <= Constants.Tiles.ArtifactsPerLevel; i++)
                    {
                        ArtifactRandomiser.Add(tilePathIndex[rand+i]);
                    }
                }
                else
                {
                    for (int i = 0; i < tilePathIndex.Count; i++)
                    {
                        ArtifactRandomiser.Add(tilePathIndex[i]);
                    }
                }
                ArtifactRandomiser.Shuffle();
                for (int i = 0; i < Constants.Tiles.ArtifactsPerLevel; i++)
                {
                    int index = ArtifactRandomiser[i];
                    TilePlacement tile = tileStrategy.TilePlacements[index];
                    if (tile != null)
                    {
                        tile.CollectableType = CollectableType.Artifact;
                        // List<int>.Remove removes by value, so this placement index leaves both
                        // lists and later gold, ghost and firefly choices skip artifact tiles.
                        placeableTilesIndex.Remove(index);
                        tilePathIndex.Remove(index);
                    }
                }
            }

            // No gold is placed while the artifact hint is still set. A chest appears at most once
            // per run and never on boss levels. Otherwise there is a 30% chance of a bag, or after
            // level 10 a 30% share of that becomes a goblin bag (about 9% overall).
            if(placeableTilesIndex.Count > 0 && !LocalDataHelper.ArtifactHint)
            {
                int randomIndex = placeableTilesIndex.Random();
                TilePlacement randomTile = tileStrategy.TilePlacements[randomIndex];

                if (!chestSpawned && !tileStrategy.BossLevel && Random.value <= Constants.Collectables.GiftChance)
                {
                    randomTile.CollectableType = CollectableType.Chest;
                }
                else if (Random.value <= Constants.Collectables.CoinBagChance)
                {
                    randomTile.CollectableType = TileManager.Instance.Level > Constants.Collectables.GoblinStartLevel && Random.value <= Constants.Collectables.GoblinBagChance
                        ? CollectableType.GoblinBag : CollectableType.Bag;
                }

                // A tile leaves both lists only if it actually got a type; if neither roll hit, it
                // stays available.
                if(randomTile.CollectableType != CollectableType.None)
                {
                    placeableTilesIndex.Remove(randomIndex);
                    tilePathIndex.Remove(randomIndex);
                }
            }
            
            // The ghost marker goes on the last remaining path entry, which for a flooded path is
            // the nearest remaining tile to the start. Failing that, it goes on the last free
            // placement. The marked tile is removed from placeableTilesIndex so a firefly cannot
            // share it.
            if(tilePathIndex.Count > 0)
            {
                tileStrategy.TilePlacements[tilePathIndex.Last()].CollectableType = CollectableType.Ghost;
                placeableTilesIndex.Remove(tilePathIndex.Last());
            }
            else if(placeableTilesIndex.Count > 0)
            {
                tileStrategy.TilePlacements[placeableTilesIndex.Last()].CollectableType = CollectableType.Ghost;
                placeableTilesIndex.Remove(placeableTilesIndex.Last());
            }

            // Fireflies are spaced at least FireFlyLevelInterval levels apart and are never placed
            // on boss levels. For example, with lastFireflyLevel 0 and an interval of 5, levels
            // from 5 up are eligible, and a firefly at level 7 moves the next eligible level to
            // 12.
            if (!tileStrategy.BossLevel && placeableTilesIndex.Count > 0 && TileManager.Instance.Level >= Constants.Collectables.FireFlyLevelInterval + lastFireflyLevel && Random.value <= Constants.Collectables.FireFlyChance)
            {
                lastFireflyLevel = TileManager.Instance.Level;
                tileStrategy.TilePlacements[placeableTilesIndex.Random()].CollectableType = CollectableType.FireFly;
            }
        }

        /// <summary>
        /// Picks up to 4 safe tiles that still stand within 2 units of the position, after adding AnchorPoint. The
        /// returned list is reused and cleared by the next call, so callers must copy it to keep
        /// it.
        /// </summary>
        public List<int> GetBossArtifactPlacement(TileStrategy tileStrategy, Vector3 position)
        {
            bossArtifactIndex.Clear();
            for (int i = 0; i < tileStrategy.TilePlacements.Count; i++)
            {
                var tile = tileStrategy.TilePlacements[i];
                if (tile.TileAsset.CanPlaceCollectable && TileManager.Instance.IsPositionTiled(tile.Position + tileStrategy.AnchorPoint))
                {
                    if ((position - tile.Position - tileStrategy.AnchorPoint).magnitude <= 2f)
                    {
                        bossArtifactIndex.Add(i);
                        if (bossArtifactIndex.Count == 4)
                        {
                            break;
                        }
                    }
                }
            }
            return bossArtifactIndex;
        }

        /// <summary>
        /// Largest flood distance from the latest BuildTileMap; it bounds the walk in
        /// BuildTileIndex.
        /// </summary>
        private int maxCounter;
        private readonly List<int> ArtifactRandomiser = new List<int>(4);
        /// <summary>
        /// The four orthogonal steps on the XZ plane; the flood never moves diagonally or
        /// vertically.
        /// </summary>
        private readonly List<Vector3> nextDirection = new List<Vector3>() { Vector3.forward, Vector3.right, Vector3.back, Vector3.left };
        /// <summary>
        /// Allows one chest per run: set in SpawnCollectable, cleared in GameReset.
        /// </summary>
        private bool chestSpawned;
        public List<FireFlyAsset> FireFlies;
        /// <summary>
        /// Handle of the running spawn loop, null when no loop runs.
        /// </summary>
        private Coroutine FireflyCoroutine;
        /// <summary>
        /// Level at which the last firefly was assigned; GameReset sets it back to 0.
        /// </summary>
        private int lastFireflyLevel;

        /// <summary>
        /// Has no exit of its own: it spawns a firefly on a random current tile, waits
        /// Wait.FireFlyDuration and repeats until StopFireflies ends it.
        /// </summary>
        private IEnumerator SpawnFireflies()
        {
            while(true)
            {
                SpawnCollectable(TileManager.Instance.CurrentTiles.Random(), CollectableType.FireFly);
                yield return Wait.FireFlyDuration;
            }
        }

        /// <summary>
        /// Does nothing when no loop runs. Nulling the handle lets the next SpawnBoss start a fresh
        /// loop.
        /// </summary>
        private void StopFireflies()
        {
            if(FireflyCoroutine != null)
            {
                StopCoroutine(FireflyCoroutine);
                FireflyCoroutine = null;
            }
        }
    }
}
