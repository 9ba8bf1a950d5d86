/*
 * Builds and tears down the game's tile grids one strategy at a time, and answers position queries
 * about the live tiles. A home or tutorial grid is spawned first, followed by a level grid. Each
 * LevelUp picks a direction for the next grid from the player's position, spawns it tile by tile
 * in a coroutine, and collapses the oldest grid once too many are kept. _tiles holds every live
 * tile for position lookups, _currentTiles only the newest grid's tiles, and _pastStrategies the
 * level grids in spawn order, which the boss collapse rules index from the end. Player moves drive
 * tile interactions and those collapses.
 */
#region namespaces

using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Isotope.Components.Characters;
using Isotope.Components.Collectables;
using Isotope.Components.Managers;
using Isotope.Data;
using Isotope.Data.Assets;
using Isotope.Data.EventData.Social;
using Isotope.Data.EventData.Tiling;
using Isotope.Factory;
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using UnityEngine;
using Constants = Isotope.Helpers.Constants;

#endregion

namespace Isotope.Components.Tiling
{
  public class TileManager : BaseComponent
  {
    #region properties

    /// <summary>
    /// Set in Awake, so the last TileManager to wake is the one other code reaches.
    /// </summary>
    public static TileManager Instance { get; private set; }


    /// <summary>
    /// Supplies per-level dimensions, layouts and tile groups, plus the home and tutorial grids.
    /// </summary>
    public WorldAsset World;
    /// <summary>
    /// Zero after a reset, raised by one per LevelUp, and recomputed from the score on Continue. It
    /// selects the layout, the dimensions and the ghost data.
    /// </summary>
    public int Level { get; private set; }
    /// <summary>
    /// Mirrors the BossLevel flag of the most recently spawned strategy, home grid included.
    /// </summary>
    public bool BossLevel { get; private set; }

    public List<Tile> CurrentTiles
    {
      get { return _currentTiles; }
    }

    /// <summary>
    /// The home or tutorial grid is kept outside _pastStrategies, so it has to be collapsed with
    /// ignorePast and is then dropped.
    /// </summary>
    TileStrategy _homeStrategy;
    /// <summary>
    /// Level grids, oldest first; the last entry is the newest grid, which direction picking and
    /// boss handling read.
    /// </summary>
    readonly List<TileStrategy> _pastStrategies = new List<TileStrategy>(4);
    readonly List<Tile> _tiles = new List<Tile>(100);
    /// <summary>
    /// Tiles of the grid spawned last; cleared whenever a new strategy is chosen or a boss grid is
    /// left behind.
    /// </summary>
    readonly List<Tile> _currentTiles = new List<Tile>(50);
    /// <summary>
    /// A single instance is reused for every SpawnBoss event, with its fields overwritten before
    /// each fire.
    /// </summary>
    readonly SpawnBoss SpawnBossData = new SpawnBoss();

    #endregion

    #region unity methods

    protected override void Awake()
    {
      base.Awake();
      Instance = this;
    }

    protected override void Start()
    {
      base.Start();
    }

    #endregion

    #region BaseComponent methods

    /// <summary>
    /// Registered in a single call by SubscribeEvents.
    /// </summary>
    static int[] EventTypes =
    {
      Events.Game.Reset,
      Events.Game.Home,
      Events.Game.HomeLeft,
      Events.Player.Moved,
      Events.Player.PlayerDeath,
      Events.Tiles.Deactivate,
      Events.Game.LevelUp,
      Events.Game.Continue,
      Events.Player.DefeatedBoss,
    };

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
        case Events.Game.Home:
          StartCoroutine(LoadHome());
          break;
        case Events.Game.HomeLeft:
          // Leaving home ends the tutorial. The home grid is not in _pastStrategies, so ignorePast
          // is needed for the collapse to run at all.
          if (LocalDataHelper.Tutorial)
            LocalDataHelper.Tutorial = false;
          StartCoroutine(CollapseTileStrategy(_homeStrategy, true));
          // Cleared at once; the running coroutine keeps its own reference to the strategy.
          _homeStrategy = null;
          break;
        case Events.Player.Moved:
          CheckPlayerMove(data as Player);
          break;
        case Events.Tiles.Deactivate:
          // Keeps the position lookups from finding tiles that were deactivated elsewhere.
          _tiles.Remove(data as Tile);
          break;
        case Events.Game.LevelUp:
          StartCoroutine(LevelUp());
          break;
        case Events.Game.Continue:
          // Continue carries the score as a boxed int.
          StartCoroutine(RetryLevel((int)data));
          break;
        case Events.Player.DefeatedBoss:
          StartCoroutine(DefeatedBoss(data as Boss));
          break;
      }
    }

    #endregion

    #region public methods

    /// <summary>
    /// The lookups below scan _tiles linearly with Unity's Vector3 ==, which treats near-equal
    /// vectors as equal. This one returns true if any tile at the position is blocking.
    /// </summary>
    public bool IsPositionBlocking(Vector3 position)
    {
      for (int i = 0; i < _tiles.Count; ++i)
      {
        if (_tiles[i].transform.position == position && _tiles[i].TileAsset.IsBlockingType)
        {
          return true;
        }
      }
      return false;
    }

    public bool IsPositionTraversable(Vector3 position)
    {
      for (int i = 0; i < _tiles.Count; ++i)
      {
        if (_tiles[i].transform.position == position && _tiles[i].TileAsset.IsTraversable)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Like IsPositionTraversable, but the tile must also report itself stable.
    /// </summary>
    public bool IsPositionSafelyTraversable(Vector3 position)
    {
      for (int i = 0; i < _tiles.Count; ++i)
      {
        if (_tiles[i].transform.position == position && 
          _tiles[i].TileAsset.IsTraversable && 
          _tiles[i].IsStable)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// A traversable tile returns its own factor, and only the first tile found at the position
    /// counts. An empty cell or an untraversable tile is scored from its two neighbours along the
    /// direction of travel, at twice the lower value. Neighbours are asked with Vector3.zero, which
    /// matches no branch, so recursion stops one step out. Example: moving forward over a gap whose
    /// front tile has 0.5 and back tile 0.8 gives 1.0.
    /// </summary>
    public float GetPositionStability(Vector3 position, Vector3 direction)
    {
      for (int i = 0; i < _tiles.Count; ++i)
      {
        if (_tiles[i].transform.position == position)
        {
          if (_tiles[i].TileAsset.IsTraversable)
            return _tiles[i].StabilityFactor;
          break;
        }
      }
      var stability = Constants.Tiles.InvalidTileStabilityFactor; // arbitrarily large traverable factor
      if (direction == Vector3.forward || direction == Vector3.back)
      {
        stability = 2f * Mathf.Min(
          GetPositionStability(position + Vector3.forward, Vector3.zero),
          GetPositionStability(position + Vector3.back, Vector3.zero)
        );
      }
      else if (direction == Vector3.left || direction == Vector3.right)
      {
        stability = 2f * Mathf.Min(
          GetPositionStability(position + Vector3.left, Vector3.zero),
          GetPositionStability(position + Vector3.right, Vector3.zero)
        );
      }
      // Any other direction, including zero, keeps the invalid factor.
      return stability;
    }
    
    public bool IsPositionTiled(Vector3 position)
    {
      for (int i = 0; i < _tiles.Count; ++i)
      {
        if (_tiles[i].transform.position == position)
        {
          return true;
        }
      }
      return false;
    }

    #endregion

    #region private methods

    /// <summary>
    /// The new grid is fully spawned before the oldest is collapsed. At most one grid is dropped
    /// per level, and that collapse runs on without being awaited.
    /// </summary>
    IEnumerator LevelUp()
    {
      ++Level;
      yield return StartCoroutine(SpawnTiles(false, true));
      if (_pastStrategies.Count > Constants.Tiles.MaxTileStrategies)
      {
        StartCoroutine(CollapseTileStrategy(_pastStrategies[0]));
      }
    }

    /// <summary>
    /// Calls Pool on every past strategy and deactivates every tracked tile immediately, with no
    /// per-tile wait.
    /// </summary>
    void GameReset()
    {
      Level = 0;
      for (int i = 0; i < _pastStrategies.Count; ++i)
      {
        _pastStrategies[i].Pool();
      }
      _pastStrategies.Clear();
      for (int i = 0; i < _tiles.Count; i++)
      {
        _tiles[i].Deactivate();
      }
      _tiles.Clear();
    }

    Tile GetTileAtPosition(Vector3 position)
    {
      for (int i = 0; i < _tiles.Count; ++i)
      {
        if (_tiles[i].transform.position == position)
        {
          return _tiles[i];
        }
      }
      return null;
    }

    /// <summary>
    /// Finds the tile under the player's snapped position; a move onto an empty cell does nothing.
    /// All three collapse checks run on every move onto a tile.
    /// </summary>
    void CheckPlayerMove(Player player)
    {
      Tile tileAtPosition = GetTileAtPosition(player.SnapPosition);
      if (tileAtPosition != null)
      {
        if (ShouldInteract(tileAtPosition.TileAsset.TileType))
          tileAtPosition.LocalEventManager.Fire(Events.Tiles.Interact, player);

        CollapseHomeLevel(tileAtPosition);
        CollapseBossLevel(tileAtPosition);
        CollapsePreBossLevel(tileAtPosition);
      }
    }

    /// <summary>
    /// During the home phase, any step onto a tile outside the listed home types fires HomeLeft,
    /// which OnEvent above answers by collapsing the home grid.
    /// </summary>
    void CollapseHomeLevel(Tile tile)
    {
      if (GameManager.Instance.GamePhase == GamePhase.Home)
      {
        switch (tile.TileAsset.TileType)
        {
          case TileType.Home:
          case TileType.TV:
          case TileType.Leaderboard:
          case TileType.House:
          case TileType.Gift:
          case TileType.Achievements:
          case TileType.LevelSelect:
            break;
          default:
            EventManager.Global.Fire(Events.Game.HomeLeft);
            break;
        }
      }
    }

    /// <summary>
    /// When the grid before the newest was a boss level and the player stands on the newest grid,
    /// the boss grid is collapsed. Clearing _currentTiles first means later moves cannot match and
    /// start the collapse again.
    /// </summary>
    void CollapseBossLevel(Tile tile)
    {
      if (_pastStrategies.Count > 1)
      {
        TileStrategy tileStrategy = _pastStrategies[_pastStrategies.Count - 2];
        if (tileStrategy.BossLevel && _currentTiles.QContains(tile))
        {
          _currentTiles.Clear();
          StartCoroutine(CollapseTileStrategy(tileStrategy));
        }
      }
    }

    /// <summary>
    /// When the newest grid is itself a boss level and the player reaches it, every earlier grid is
    /// collapsed. Each collapse removes its strategy before its first wait, so the count falls to
    /// one and later moves skip this check.
    /// </summary>
    void CollapsePreBossLevel(Tile tile)
    {
      if (_pastStrategies.Count > 1)
      {
        TileStrategy tileStrategy = _pastStrategies[_pastStrategies.Count - 1];
        if (tileStrategy.BossLevel && _currentTiles.QContains(tile))
        {
          // Walked from the back: each collapse removes its grid from the list at once.
          for (int i = _pastStrategies.Count - 2; i >= 0; --i)
          {
            StartCoroutine(CollapseTileStrategy(_pastStrategies[i]));
          }
        }
      }
    }

    /// <summary>
    /// Lethal and tower tiles get no Tiles.Interact from a move.
    /// </summary>
    bool ShouldInteract(TileType tileType)
    {
      switch (tileType)
      {
        case TileType.Lethal:
        case TileType.Tower:
          return false;
        default:
          return true;
      }
    }

    /// <summary>
    /// Chooses the next layout, sized for the current Level. It builds from the last grid when one
    /// exists, otherwise it makes a bottom-to-top grid with no predecessor. The result is appended
    /// to _pastStrategies, and _currentTiles is emptied before the new grid has any tiles.
    /// </summary>
    TileStrategy GetTileStrategy(TileSelection tileSelection)
    {
      TileStrategy tileStrategy = null;
      if (_pastStrategies.Any())
      {

        tileStrategy = PickNearestTileStrategy(_pastStrategies.Last(), World.DimensionsForLevel(Level));
      }
      else
      {
        tileStrategy = TileStrategyFactory.GetBottomToTop(null, World.DimensionsForLevel(Level));
      }
      _currentTiles.Clear();
      _pastStrategies.Add(tileStrategy);
      return tileStrategy;
    }

    /// <summary>
    /// Sums position stabilities from the cell after offset up to the grid edge, in the last grid's
    /// local coordinates; the anchor is added only for lookups. Example: depth 5, offset (2,0,1),
    /// forward gives end (2,0,4), so cells z=2, 3 and 4 are summed. A boss grid returns the
    /// straight distance instead, offset already on the edge gives 0, and a non-axis direction
    /// gives the invalid factor.
    /// </summary>
    float GetDirectionStability(TileStrategy lastStrategy, Vector3 offset, Vector3 direction)
    {
      Vector3 end = Constants.Tiles.InvalidDirection;
      var stability = Constants.Tiles.InvalidTileStabilityFactor;

      if (direction == Vector3.forward)
      {
        end = new Vector3(offset.x, 0.0f, lastStrategy.Dimensions.z - 1f);
      }
      else if (direction == Vector3.back)
      {
        end = new Vector3(offset.x, 0.0f, 0f);
      }
      else if (direction == Vector3.left)
      {
        end = new Vector3(0f, 0f, offset.z);
      }
      else if (direction == Vector3.right)
      {
        end = new Vector3(lastStrategy.Dimensions.x - 1f, 0.0f, offset.z);
      }
      if (end != Constants.Tiles.InvalidDirection)
      {
        if (lastStrategy.BossLevel)
        {
          return (end - offset).magnitude;
        }

        stability = 0f;
        Vector3 cursor = offset;
        while (cursor != end)
        {
          cursor += direction;
          stability += GetPositionStability(cursor + lastStrategy.AnchorPoint, direction);
        }
      }
      return stability;
    }

    /// <summary>
    /// Returns the vector from offset to the grid edge. It returns InvalidDirection when a non-boss
    /// path crosses a cell that is not safely traversable, or when the direction is not an axis.
    /// </summary>
    Vector3 GetPathInDirection(TileStrategy lastStrategy, Vector3 offset, Vector3 direction)
    {
      Vector3 end = Constants.Tiles.InvalidDirection;

      if (direction == Vector3.forward)
      {
        end = new Vector3(offset.x, 0.0f, lastStrategy.Dimensions.z - 1f);
      }
      else if (direction == Vector3.back)
      {
        end = new Vector3(offset.x, 0.0f, 0f);
      }
      else if (direction == Vector3.left)
      {
        end = new Vector3(0f, 0f, offset.z);
      }
      else if (direction == Vector3.right)
      {
        end = new Vector3(lastStrategy.Dimensions.x - 1f, 0.0f, offset.z);
      }
      if (end != Constants.Tiles.InvalidDirection)
      {
        if (!lastStrategy.BossLevel)
        {
          Vector3 cursor = offset;
          while (cursor != end)
          {
            cursor += direction;
            if (!IsPositionSafelyTraversable(cursor + lastStrategy.AnchorPoint))
            {
              return Constants.Tiles.InvalidDirection;
            }
          }
        }
        return end - offset;
      }
      return end;
    }

    /// <summary>
    /// Keeps in _nextDirection the directions sharing the lowest stability seen so far. The first
    /// is always added, ties join, and a lower value replaces the list. Returns the new minimum for
    /// the next call.
    /// </summary>
    float AppendNextDirection(Vector3 direction, float stability, float minStability)
    {
      if (_nextDirection.Count == 0 || minStability == stability)
      {
        _nextDirection.Add(direction);
      }
      else if (stability < minStability)
      {
        _nextDirection.Clear();
        _nextDirection.Add(direction);
      }
      return Mathf.Min(minStability, stability);
    }

    /// <summary>
    /// Same bookkeeping for path lengths, keeping the shortest valid paths; an invalid path leaves
    /// both the list and the minimum unchanged.
    /// </summary>
    float AppendNextDirection(Vector3 direction, Vector3 path, float magnitude)
    {
      if (path != Constants.Tiles.InvalidDirection)
      {
        if (_nextDirection.Count == 0 || magnitude == path.magnitude)
        {
          _nextDirection.Add(direction);
        }
        else if (magnitude > path.magnitude)
        {
          _nextDirection.Clear();
          _nextDirection.Add(direction);
        }
        return Mathf.Min(magnitude, path.magnitude);
      }
      return magnitude;
    }

    /// <summary>
    /// Shared scratch list filled by AppendNextDirection and cleared at the start of each pick.
    /// </summary>
    readonly List<Vector3> _nextDirection = new List<Vector3>(4);

    /// <summary>
    /// Measures from the player's snapped position in the last grid's local space. The direction
    /// opposite the last grid's own direction is skipped, so three or four candidates are scored.
    /// The lowest summed stability wins, with ties broken at random. Forward maps to bottom-to-top,
    /// back to top-to-bottom, right to left-to-right, and left to right-to-left.
    /// </summary>
    TileStrategy PickNearestTileStrategy(TileStrategy lastStrategy, Vector3 dimensions)
    {
      Vector3 position = Player.Local.SnapPosition - lastStrategy.AnchorPoint;
      Vector3 direction = Vector3.forward;
      float minStability = Constants.Tiles.InvalidTileStabilityFactor;

      _nextDirection.Clear();
      if (lastStrategy.Direction != Vector3.back)
      {
        minStability = AppendNextDirection(Vector3.forward, GetDirectionStability(lastStrategy, position, Vector3.forward), minStability);
      }
      if (lastStrategy.Direction != Vector3.forward)
      {
        minStability = AppendNextDirection(Vector3.back, GetDirectionStability(lastStrategy, position, Vector3.back), minStability);
      }
      if (lastStrategy.Direction != Vector3.left)
      {
        minStability = AppendNextDirection(Vector3.right, GetDirectionStability(lastStrategy, position, Vector3.right), minStability);
      }
      if (lastStrategy.Direction != Vector3.right)
      {
        minStability = AppendNextDirection(Vector3.left, GetDirectionStability(lastStrategy, position, Vector3.left), minStability);
      }
      if (_nextDirection.Count > 0)
      {
        direction = _nextDirection.Random();
      }

      if (direction == Vector3.back)
      {
        return TileStrategyFactory.GetTopToBottom(lastStrategy, dimensions);
      }
      if (direction == Vector3.right)
      {
        return TileStrategyFactory.GetLeftToRight(lastStrategy, dimensions);
      }
      if (direction == Vector3.left)
      {
        return TileStrategyFactory.GetRightToLeft(lastStrategy, dimensions);
      }
      return TileStrategyFactory.GetBottomToTop(lastStrategy, dimensions);
    }

    /// <summary>
    /// Runs only for a grid still in _pastStrategies unless ignorePast is set, so a second call for
    /// the same grid does nothing. Removal happens before the first yield, so callers see the list
    /// change at once. Each placement's tile is found by position, untracked and deactivated, with
    /// a wait after each; placements with no tile are skipped without waiting. Pool is called last.
    /// </summary>
    IEnumerator CollapseTileStrategy(TileStrategy tileStrategy, bool ignorePast = false)
    {
      if (_pastStrategies.QContains(tileStrategy) || ignorePast)
      {
        _pastStrategies.Remove(tileStrategy);
        Vector3 tileOffset = tileStrategy.AnchorPoint;

        for (int i = 0; i < tileStrategy.TilePlacements.Count; ++i)
        {
          TilePlacement tilePlacement = tileStrategy.TilePlacements[i];
          Tile tile = _tiles.QFind(t => t.transform.position == tilePlacement.Position + tileOffset);
          if (tile != null)
          {
            _tiles.Remove(tile);
            tile.LocalEventManager.Fire(Events.Tiles.Deactivate);
            yield return Constants.Wait.TileSpawn;
          }
        }
        tileStrategy.Pool();
      }
    }

    /// <summary>
    /// Layout and tile group come from Level, with a boss tile group when the layout names a boss.
    /// The order matters: the strategy is picked and assigned, collectables are assigned, then
    /// tiles are spawned and awaited before the boss or dragon is placed on them.
    /// </summary>
    IEnumerator SpawnTiles(bool firstSpawn, bool tilt)
    {
      WorldLayoutAsset layout = World.LayoutForLevel(Level);
      WorldTileGroup tileGroup = World.TileGroupForLevel(Level, layout.Boss != null);
      TileStrategy tileStrategy = TileStrategyFactory.AssignTilePlacementAssets(
        GetTileStrategy(TileSelection.Nearest), World, tileGroup.TileAssets, layout
      );

      if (tilt)
      {
        // Tilts toward the midpoint of the first and last placements. Example: anchor (0,0,10),
        // first (0,0,0) and last (4,0,8) give (2,0,14).
        Vector3 anchor = tileStrategy.AnchorPoint + 0.5f * (tileStrategy.TilePlacements.QFirst().Position + tileStrategy.TilePlacements.QLast().Position);
        EventManager.Global.Fire(Events.Camera.TiltToPoint, anchor);
      }
      else
      {
        EventManager.Global.Fire(Events.Camera.ResetTilt);
      }

      CollectableManager.Instance.AssignCollectables(tileStrategy);
      // The first spawn after home gets no glow.
      yield return StartCoroutine(SpawnTiles(tileStrategy, !firstSpawn));

      if (tileStrategy.BossLevel)
      {
        // The boss goes on the last traversable placement, scanning from the end; if there is
        // none, no boss is spawned.
        for (int i = tileStrategy.TilePlacements.Count - 1; i >= 0; --i)
        {
          if (tileStrategy.TilePlacements[i].TileAsset.IsTraversable)
          {
            SpawnBossData.Position = tileStrategy.AnchorPoint + tileStrategy.TilePlacements[i].Position;
            SpawnBossData.BossAsset = layout.Boss;
            EventManager.Global.Fire(Events.Game.SpawnBoss, SpawnBossData);
            break;
          }
        }
      }
      else
      {
        MonsterManager.Instance.SpawnDragon(layout, tileStrategy, tileGroup.DragonAssets);
      }
    }

    /// <summary>
    /// Spawns the home or tutorial grid, then the player on the oldest tracked tile, then the first
    /// level grid with no tilt and no glow.
    /// </summary>
    IEnumerator LoadHome()
    {
      if (LocalDataHelper.Tutorial)
      {
        _homeStrategy = TileStrategyFactory.GetTutorialTileStrategy(World);
      }
      else
      {
        _homeStrategy = TileStrategyFactory.GetHomeTileStrategy(World);
      }
      yield return StartCoroutine(SpawnTiles(_homeStrategy, false));
      EventManager.Global.Fire(Events.Game.SpawnPlayer, _tiles[0].transform.position);
      if (LocalDataHelper.Tutorial)
      {
        EventManager.Global.Fire(Events.Game.Tutorial, _homeStrategy.AnchorPoint + _homeStrategy.TilePlacements[0].Position);
      }
      yield return StartCoroutine(SpawnTiles(true, false));
    }

    IEnumerator RetryLevel(int score)
    {
      // Integer division: with, say, 10 artifacts per level, a score of 37 restarts at level 3.
      Level = score / Constants.Tiles.ArtifactsPerLevel; // defaults back at the last game level
      // Counted as a first spawn, so the grid gets no glow.
      yield return StartCoroutine(SpawnTiles(true, true));
      if (_pastStrategies.Count > Constants.Tiles.MaxTileStrategies)
      {
        StartCoroutine(CollapseTileStrategy(_pastStrategies[0]));
      }
      // The player spawns on the oldest tracked tile, after any collapse has been started.
      EventManager.Global.Fire(Events.Game.SpawnPlayer, _tiles[0].transform.position);
    }

    /// <summary>
    /// Takes one pooled tile per placement and waits between tiles. Each tile goes into both _tiles
    /// and _currentTiles. Ghost data is fetched only above level 0, so ghost placements on level 0
    /// stay empty.
    /// </summary>
    IEnumerator SpawnTiles(TileStrategy tileStrategy, bool glow = false)
    {
      BossLevel = tileStrategy.BossLevel;
      GhostData ghostData = null;
      GridGlow gridGlow = null;
      if (glow)
      {
        gridGlow = ComponentManager.Instance.GetPooledComponent<GridGlow>(PoolableType.GridGlow);
        // The glow is offset from the start anchor and stretched to the grid's width and depth,
        // flat in y.
        gridGlow.transform.position = tileStrategy.AnchorPoint - Constants.Tiles.StartAnchorPoint;
        gridGlow.transform.localScale = new Vector3(tileStrategy.Dimensions.x, 0.0f, tileStrategy.Dimensions.z);
        gridGlow.Flash();
      }
      _currentTiles.Clear();
      if (Level > 0)
      {
        ghostData = SocialManager.Instance.GhostDataForLevel(Level);
      }
      for (int i = 0; i < tileStrategy.TilePlacements.Count; ++i)
      {
        TilePlacement tilePlacement = tileStrategy.TilePlacements[i];
        Tile tile = ComponentManager.Instance.GetPooledComponent<Tile>(PoolableType.Tile);
        // Tiles start 10 units above their resting place, and that raised position is passed on
        // with Tiles.Activate.
        tile.transform.position = tileStrategy.AnchorPoint + tilePlacement.Position + 10f * Vector3.up;
        tile.LocalEventManager.Fire(Events.Tiles.SetTileAsset, tilePlacement.TileAsset);
        tile.LocalEventManager.Fire(Events.Tiles.Activate, tile.transform.position);
        _tiles.Add(tile);
        _currentTiles.Add(tile);

        switch (tilePlacement.CollectableType)
        {
          case CollectableType.Ghost:
            if (ghostData != null)
            {
              CollectableManager.Instance.SpawnGhost(tile, ghostData);
            }
            break;
          case CollectableType.None:
            break;
          default:
            CollectableManager.Instance.SpawnCollectable(tile, tilePlacement.CollectableType);
            break;
        }

        // The shorter wait is used only while time runs slowed but not paused.
        yield return GameManager.Instance.TimeScale < 1f && GameManager.Instance.TimeScale > 0f ? Constants.Wait.TileSpawnFast : Constants.Wait.TileSpawn;
      }
    }

    /// <summary>
    /// Acts only while the local player is alive. After one wait, it drops collectables on the
    /// newest grid, on placements chosen around the boss's snapped position, half a wait apart.
    /// </summary>
    protected IEnumerator DefeatedBoss(Boss boss)
    {
      if (Player.Local.IsAlive)
      {
        TileStrategy tileStrategy = _pastStrategies.Last();
        Vector3 bossPosition = boss.SnapPosition;
        yield return Constants.Wait.One;
        // Picked after each wait, so every drop lands on a tile that still stands.
        List<int> artifactPlacement = CollectableManager.Instance.GetBossArtifactPlacement(tileStrategy, bossPosition);
        for (int i = 0; i < artifactPlacement.Count; ++i)
        {
          Tile tile = _tiles.QFind(t => t.transform.position == tileStrategy.AnchorPoint + tileStrategy.TilePlacements[artifactPlacement[i]].Position);
          // The fourth drop is the bounty gold, with its range taken from the boss asset; every
          // other drop is a boss artifact. A list shorter than four yields no bounty.
          if (i == 3)
          {
            Gold bounty = CollectableManager.Instance.SpawnCollectable(tile, CollectableType.Bounty) as Gold;
            bounty.GoldMin = boss.BossAsset.BountyMin;
            bounty.GoldMax = boss.BossAsset.BountyMax;
            bounty.RandomiseGold();
          }
          else
          {
            CollectableManager.Instance.SpawnCollectable(tile, CollectableType.BossArtifact);
          }
          yield return Constants.Wait.Half;
          artifactPlacement = CollectableManager.Instance.GetBossArtifactPlacement(tileStrategy, bossPosition);
        }
      }
    }

    #endregion
  }
}
