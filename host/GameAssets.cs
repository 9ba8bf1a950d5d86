/*
 * Builds the game's shared asset data as static fields, set in the order they are written within
 * this file: the blank tile and character skeletons, the theme, the three starting characters, the
 * plain grid tiles, the home hub tiles, the first boss and then the world, which gathers most of
 * them. Helper factories such as Tile, Character, Layout, Config, Fixed and MakeBoss each make a
 * named ScriptableObject and fill it. Once every initializer has run, the static constructor lets
 * the other parts add characters, hazards and the TV set onto these same objects. The declaration
 * order matters: World comes after GridTiles, HomeTiles and Boss because MakeWorld reads them.
 */
using System.Collections.Generic;
using Isotope.Data;
using Isotope.Data.Assets;
using Isotope.Helpers.Enums;
using Spine.Unity;
using UnityEngine;

namespace IsotopeHost
{
    /// <summary>
    /// The game's asset data (what Unity kept in ScriptableObject files), made once and shared by
    /// every scene load: the world with its tiles and layouts, the theme, the characters.
    /// </summary>
    public static partial class GameAssets
    {
        /// <summary>
        /// Its only skin, Grass, is the one Theme selects, and every tile made by Tile uses its
        /// Idle and Interact clips for the background.
        /// </summary>
        public static readonly SkeletonDataAsset TileArt = Art.Skeleton("TileArt", new[] { "Grass" }, "Idle", 1f, "Interact", 0.5f);

        /// <summary>
        /// Each Character and every boss points at this one skeleton and picks its look by skin
        /// name, so a character's key has to be listed here; AddCharacters appends goldfang and
        /// nightowl later.
        /// </summary>
        public static readonly SkeletonDataAsset CharacterArt = Art.Skeleton("CharacterArt", new[] { "redshadow", "bluebolt", "greenleaf", "goblin", "boss" },
            "Idle_Back", 1f, "Idle_Forward", 1f, "Idle_Left", 1f, "Idle_Right", 1f,
            "Jump_Back", 0.25f, "Jump_Forward", 0.25f, "Jump_Left", 0.25f, "Jump_Right", 0.25f,
            "Death", 1f, "Crush", 1f, "Freeze", 1f, "Attack", 0.5f);

        public static readonly WorldThemeAsset Theme = MakeTheme();

        public static readonly List<CharacterAsset> Characters = new List<CharacterAsset>
        {
            Character("redshadow", "Red Shadow"),
            Character("bluebolt", "Blue Bolt"),
            Character("greenleaf", "Green Leaf")
        };

        /// <summary>
        /// These tiles are shared by the world's first tile group and by the boss group. Their
        /// unstable durations are 3 s for Basic, 1 s for Falling and 0 for Blocking.
        /// </summary>
        public static readonly Dictionary<TileType, TileAsset> GridTiles = new Dictionary<TileType, TileAsset>
        {
            { TileType.Basic, Tile("Basic", TileType.Basic, true, true, 3f) },
            { TileType.Falling, Tile("Falling", TileType.Falling, true, false, 1f) },
            { TileType.Blocking, Tile("Blocking", TileType.Blocking, false, false, 0f) }
        };

        public static readonly List<TileAsset> HomeTiles = MakeHomeTiles();

        public static readonly BossAsset Boss = MakeBoss("StoneGolem", "Stone Golem", AttackType.AOE, 1.5f, 50, 80);

        /// <summary>
        /// Declared last because MakeWorld reads GridTiles, HomeTiles and Boss, which must already
        /// be set.
        /// </summary>
        public static readonly WorldAsset World = MakeWorld();

        /// <summary>
        /// Runs once, after every field in all the parts is set: each area puts its additions into
        /// the shared data, which outlives scene loads.
        /// </summary>
        static GameAssets()
        {
            // These calls only change objects made above: AddCharacters and AddTVSet change the
            // House, Gift and TV tiles found through HomeTile, and AddHazardsToWorld writes into
            // World.
            AddCharacters();
            AddHazardsToWorld();
            AddTVSet();
        }

        /// <summary>Art standing on a tile: it idles, and plays the interact clip while the tile is in use.</summary>
        public static void Foreground(TileAsset tile, SkeletonDataAsset art, string idle, string interact)
        {
            // Only the first sprite variation gets the foreground. Every tile made by Tile has
            // exactly one, so index 0 exists for those tiles.
            var sprite = tile.SpriteVariations[0];
            sprite.ForegroundAsset = art;
            sprite.ForegroundSprite = idle;
            sprite.ForegroundInteractSprite = interact;
        }

        public static TileAsset HomeTile(TileType type)
        {
            // List.Find returns null when no tile has the type. For TileType.Home it returns the
            // first match, PathLeft, because fifteen tiles share that type.
            return HomeTiles.Find(tile => tile.TileType == type);
        }

        public static CharacterAsset Character(string key, string name)
        {
            // The asset is named by its key, so the characters of all bosses, each made with the
            // key boss, share one asset name. The key also serves as the skin name.
            var character = Art.Asset<CharacterAsset>(key);
            character.Key = key;
            character.Name = name;
            character.SkeletonDataAsset = CharacterArt;
            character.Skin = key;
            return character;
        }

        private static BossAsset MakeBoss(string name, string title, AttackType attack, float range, int bountyMin, int bountyMax)
        {
            var boss = Art.Asset<BossAsset>(name);
            // Bosses reuse the character setup, with the shared boss skin and their own title as
            // the display name.
            boss.Character = Character("boss", title);
            boss.Hitpoints = 3;
            boss.JumpDuration = 0.4f;
            boss.JumpDelay = 1f;
            boss.AttackType = attack;
            boss.AttackRange = range;
            boss.PreAttackDuration = 0.5f;
            boss.PostAttackDuration = 0.5f;
            boss.BountyMin = bountyMin;
            boss.BountyMax = bountyMax;
            return boss;
        }

        private static WorldThemeAsset MakeTheme()
        {
            var theme = Art.Asset<WorldThemeAsset>("Grassland");
            theme.Skin = "Grass";
            theme.Music = new AudioClip { name = "GrasslandMusic" };
            theme.Music.length = 90f;
            return theme;
        }

        public static TileAsset Tile(string name, TileType type, bool traversable, bool collectable, float unstable)
        {
            var tile = Art.Asset<TileAsset>(name);
            tile.Name = name;
            tile.TileType = type;
            tile.IsTraversable = traversable;
            tile.CanPlaceCollectable = collectable;
            // A collectable may be placed dangerously on any tile the player can stand on, even
            // where CanPlaceCollectable is false.
            tile.CanDangerouslyPlaceCollectable = traversable;
            tile.UnstableDuration = unstable;
            // This is the default for plain tiles; HazardTile overrides it with 2 s for lethal
            // tiles and 1 s for tower tiles.
            tile.InteractDuration = 0.5f;
            var sprite = Art.Asset<TileSpriteAsset>(name + "Sprite");
            sprite.BackgroundAsset = TileArt;
            sprite.BackgroundSprite = "Idle";
            sprite.BackgroundInteractSprite = "Interact";
            // Foreground reads this sprite as SpriteVariations[0].
            tile.SpriteVariations.Add(sprite);
            return tile;
        }

        private static List<TileAsset> MakeHomeTiles()
        {
            var tiles = new List<TileAsset>();
            foreach (var path in new[]
            {
                "PathLeft", "PathLeftTop", "PathLeftTopBottom", "PathLeftRight", "PathLeftTopRight", "PathLeftTopRightBottom",
                "PathTopRight", "PathTopRightBottom", "PathTopBottom", "PathTop", "PathRightBottom", "PathBottom",
                "PathLeftBottom", "PathRight", "HomePillar"
            })
            {
                // Fifteen path and pillar tiles share TileType.Home, and only HomePillar cannot be
                // walked on.
                tiles.Add(Tile(path, TileType.Home, path != "HomePillar", false, 0f));
            }
            // Six special tiles follow, one for each type that HomeTile is asked for, making 21
            // tiles in all.
            tiles.Add(Tile("Gift", TileType.Gift, true, false, 0f));
            tiles.Add(Tile("TV", TileType.TV, true, false, 0f));
            tiles.Add(Tile("Leaderboard", TileType.Leaderboard, true, false, 0f));
            tiles.Add(Tile("Achievements", TileType.Achievements, true, false, 0f));
            tiles.Add(Tile("House", TileType.House, true, false, 0f));
            tiles.Add(Tile("LevelSelect", TileType.LevelSelect, true, false, 0f));
            return tiles;
        }

        private static WorldLayoutTileConfig Config(TileType type, int min, int max, float chance)
        {
            return new WorldLayoutTileConfig { TileType = type, Min = min, Max = max, Chance = chance };
        }

        /// <summary>
        /// Min, Max and Chance keep their defaults; the tile is placed at Position instead.
        /// </summary>
        private static WorldLayoutTileConfig Fixed(TileType type, Vector3 position)
        {
            return new WorldLayoutTileConfig { TileType = type, FixedPosition = true, Position = position };
        }

        public static WorldLayoutAsset Layout(string name, int startLevel, Vector3 dimensions, params WorldLayoutTileConfig[] configs)
        {
            var layout = Art.Asset<WorldLayoutAsset>(name);
            layout.StartLevel = startLevel;
            layout.Dimensions = dimensions;
            layout.TileConfig.AddRange(configs);
            return layout;
        }

        /// <summary>
        /// Levels 0 and 1 are small safe boards; from level 2 a rock stands fixed in the middle
        /// and hazards may come in; level 5 is the boss arena.
        /// </summary>
        private static WorldAsset MakeWorld()
        {
            var world = Art.Asset<WorldAsset>("Grassland");
            // Dimensions give the board size in x and z with y at zero, here 5 by 6.
            world.Layouts.Add(Layout("Meadow", 0, new Vector3(5, 0, 6),
                Config(TileType.Falling, 0, 2, 0.1f),
                Config(TileType.Blocking, 1, 2, 0.2f)));
            // The fixed rock at (2, 0, 3) is the centre of a 5 by 7 board whose cells run from 0
            // to 4 and from 0 to 6.
            world.Layouts.Add(Layout("Hills", 2, new Vector3(5, 0, 7),
                Fixed(TileType.Blocking, new Vector3(2, 0, 3)),
                Config(TileType.Falling, 1, 4, 0.2f),
                Config(TileType.Blocking, 1, 3, 0.2f),
                Config(TileType.Lethal, 1, 2, 0.2f),
                Config(TileType.Tower, 0, 1, 0.2f)));
            world.Layouts.Add(Layout("Cliffs", 6, new Vector3(6, 0, 7),
                Config(TileType.Falling, 2, 5, 0.3f),
                Config(TileType.Blocking, 1, 3, 0.2f),
                Config(TileType.Lethal, 1, 3, 0.3f),
                Config(TileType.Tower, 1, 2, 0.3f)));

            // AddHazardsToWorld copies this arena's dimensions and its two fixed blockers into two
            // more arenas. They start at 4 + 5 × 1 = 9 and 4 + 5 × 2 = 14, since BossLayouts.Count
            // grows by one after each is added.
            var arena = Layout("StoneArena", 4, new Vector3(7, 0, 7), Fixed(TileType.Blocking, new Vector3(1, 0, 5)), Fixed(TileType.Blocking, new Vector3(5, 0, 5)));
            arena.Boss = Boss;
            world.BossLayouts.Add(arena);

            // Only this group exists at this point; AddHazardsToWorld later adds the lethal and
            // tower tiles and the dragons to TileGroups[0].
            world.TileGroups.Add(new WorldTileGroup
            {
                StartLevel = 0,
                TileAssets = Art.List(GridTiles[TileType.Basic], GridTiles[TileType.Falling], GridTiles[TileType.Blocking])
            });
            // Boss boards get no falling tiles, and Spikes is added to this group later.
            world.BossTileGroup = new WorldTileGroup
            {
                TileAssets = Art.List(GridTiles[TileType.Basic], GridTiles[TileType.Blocking])
            };
            // These are the same TileAsset objects as in HomeTiles, so foreground art put on them
            // afterwards also shows in the world.
            world.HomeTileAssets.AddRange(HomeTiles);
            return world;
        }
    }
}
