using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Namespace contatining enumerators for this project
/// </summary>
namespace Isotope.Helpers.Enums
{
        #region Achievements

        /// <summary>
        /// Achievement ids, grouped by hundreds digit: 101 to 103 are the hopper entries and 201 to
        /// 203 the slayer entries, each numbered from 1 within its group. There is no zero member,
        /// so default(Achievements) is 0 and names no achievement. A cast from int is not checked,
        /// and Enum.IsDefined tells whether a cast value is a real member.
        /// </summary>
        public enum Achievements
        {
            /// <summary>
            /// First entry of the 1xx group; the next free number in this group is 104.
            /// </summary>
            GrassHopper   = 101,
            MountainHopper = 102,
            SkyHopper = 103,
            /// <summary>
            /// First entry of the 2xx group; the next free number in this group is 204.
            /// </summary>
            StoneSlayer = 201,
            WolfSlayer = 202,
            BullSlayer = 203
        }

        #endregion

        #region Attack

        /// <summary>
        /// The types of attacks
        /// </summary>
        public enum
            AttackType
        {
            /// <summary>
            /// No value.
            /// </summary>
            None = 0,

            /// <summary>
            /// The AOE attack type.
            /// </summary>
            AOE = 1,

            /// <summary>
            /// The swipe attack type.
            /// </summary>
            Swipe = 2,

            /// <summary>
            /// The fissure attack type.
            /// </summary>
            Fissure = 3
        }

        #endregion

        #region CharacterSelection

        /// <summary>
        /// The Types of character selections
        /// </summary>
        public enum
            CharacterSelectionMode
        {
            /// <summary>
            /// No selection.
            /// </summary>
            None = 0,

            /// <summary>
            /// The select mode.
            /// </summary>
            Select = 1,

            /// <summary>
            /// The buy mode.
            /// </summary>
            Buy = 2
        }

        #endregion

        #region CollectableType

        /// <summary>
        /// The types of collectables
        /// </summary>
        public enum
            CollectableType
        {
            /// <summary>
            /// None.
            /// </summary>
            None = 0,

            /// <summary>
            /// The artifact collectable.
            /// </summary>
            Artifact = 1,

            /// <summary>
            /// The chest collectable.
            /// </summary>
            Chest = 2,

            /// <summary>
            /// The bag collectable.
            /// </summary>
            Bag = 3,

            /// <summary>
            /// The goblin bag collectable.
            /// </summary>
            GoblinBag = 4,

            /// <summary>
            /// The ghost collectable.
            /// </summary>
            Ghost = 5,

            /// <summary>
            /// The fire fly collectable.
            /// </summary>
            FireFly = 6,

            /// <summary>
            /// The boss artifact.
            /// </summary>
            BossArtifact = 7,

            /// <summary>
            /// The bounty collectable
            /// </summary>
            Bounty = 8
        }

        #endregion

        #region Damage

        /// <summary>
        /// The types of damages
        /// </summary>
        public enum
            DamageType
        {
            /// <summary>
            /// None.
            /// </summary>
            None = 0,

            /// <summary>
            /// From a fire
            /// </summary>
            Fire = 1,

            /// <summary>
            /// From a crush
            /// </summary>
            Crush = 2,

            /// <summary>
            /// From reducing hitpoints by a value
            /// </summary>
            ReduceHitpoint = 3,

            /// <summary>
            /// The frost type (ice)
            /// </summary>
            Frost = 4
        }

        #endregion

        #region DeathTypes

        /// <summary>
        /// The types of deaths
        /// </summary>
        public enum
            DeathType
        {
            /// <summary>
            /// Dies from falling from a platform
            /// </summary>
            Fall = 1,

            /// <summary>
            /// Dies from crushing an obstacle / enemy
            /// </summary>
            Crush = 2,

            /// <summary>
            /// Dies from a projectile
            /// </summary>
            Projectile = 3,

            /// <summary>
            /// Dies HITTING a lethal enemy
            /// </summary>
            Melee = 4,

            /// <summary>
            /// Freeze to death!
            /// </summary>
            Freeze = 5
        }

        #endregion

        #region Directions

        /// <summary>
        /// The types of directions
        /// </summary>
        public enum
            Directions
        {
            /// <summary>
            /// Forward.
            /// </summary>
            Forward = 0,

            /// <summary>
            /// To the right.
            /// </summary>
            Right = 1,

            /// <summary>
            /// Backwards.
            /// </summary>
            Back = 2,

            /// <summary>
            /// To the left.
            /// </summary>
            Left = 3
        }

        #endregion

        #region GameMode

        /// <summary>
        /// The types of game modes
        /// </summary>
        public enum
            GameMode
        {
            /// <summary>
            /// The challenge mode.
            /// </summary>
            Challenge = 0,

            /// <summary>
            /// The adventure mode.
            /// </summary>
            Adventure = 1,
        }

        #endregion

        #region GamePhase

        /// <summary>
        /// The types of game phases
        /// </summary>
        public enum
            GamePhase
        {
            /// <summary>
            /// When game is stopped.
            /// </summary>
            Stopped = 0,

            /// <summary>
            /// When on home screen.
            /// </summary>
            Home = 1,

            /// <summary>
            /// When game has started.
            /// </summary>
            Started = 2,

            /// <summary>
            /// The character select screen.
            /// </summary>
            CharacterSelect = 3
        }

        #endregion

        #region PauseState

        /// <summary>
        /// The types of pause states
        /// </summary>
        public enum
            PauseState
        {
            /// <summary>
            /// Nothing special. Normal gameplay.
            /// </summary>
            Playing = 0,

            /// <summary>
            /// Waiting to resume.
            /// </summary>
            Resume = 1,

            /// <summary>
            /// Waiting to pause.
            /// </summary>
            Paused = 2
        }

        #endregion

        #region PoolableType

        /// <summary>
        /// The types of poolable objects in this game
        /// </summary>
        public enum
            PoolableType
        {
            /// <summary>
            /// Unknown object.
            /// </summary>
            None = -1,

            /// <summary>
            /// A 3d tile in the game.
            /// </summary>
            Tile = 0,

            /// <summary>
            /// An artifact.
            /// </summary>
            Artifact = 1,

            /// <summary>
            /// An artifact chest.
            /// </summary>
            Chest = 2,

            /// <summary>
            /// An artifact bag.
            /// </summary>
            Bag = 3,

            /// <summary>
            /// A gold coin particle.
            /// </summary>
            CoinParticle = 4,

            /// <summary>
            /// A projectile.
            /// </summary>
            Projectile = 5,

            /// <summary>
            /// A fire particle (heat and smoke).
            /// </summary>
            FireParticle = 6,

            /// <summary>
            /// A cinder particle (from dying from fire).
            /// </summary>
            CinderParticle = 7,

            /// <summary>
            /// An impact fire burst particle.
            /// </summary>
            FireBurstParticle = 8,

            /// <summary>
            /// An explosion.
            /// </summary>
            Explosion = 9,

            /// <summary>
            /// A goblin (enemy).
            /// </summary>
            Goblin = 10,

            /// <summary>
            /// A goblin bag (rewards from goblins)
            /// </summary>
            GoblinBag = 11,

            /// <summary>
            /// A ghost (enemy).
            /// </summary>
            Ghost = 12,

            /// <summary>
            /// A fire fizzle particle (from deflecting a projectile)
            /// </summary>
            FireFizzleParticle = 13,

            /// <summary>
            /// A lethal (instant death to character) enemy.
            /// </summary>
            Lethal = 14,

            /// <summary>
            /// A character selector
            /// </summary>
            CharacterSelector = 15,

            /// <summary>
            /// A powerup
            /// </summary>
            PowerUp = 16,

            /// <summary>
            /// A firefly
            /// </summary>
            FireFly = 21,

            /// <summary>
            /// An emoticon
            /// </summary>
            Emoticon = 22,

            /// <summary>
            /// Highlighting the path the character will walk on
            /// </summary>
            GridGlow = 23,

            /// <summary>
            /// Dragon boss
            /// </summary>
            Boss = 24,

            /// <summary>
            /// A sound prefab
            /// </summary>
            Sound = 25,

            /// <summary>
            /// A score addition
            /// </summary>
            GoldLabel = 26,

            /// <summary>
            /// A new topscore
            /// </summary>
            TopScoreLabel = 27,
            
            /// <summary>
            /// Loot, coins and power ups of some kind.
            /// </summary>
            Bounty = 28,

            /// <summary>
            /// Wing particle effects.
            /// </summary>
            WingParticles = 4001,

            /// <summary>
            /// Shield particle effects.
            /// </summary>
            ShieldParticles = 4002,

            /// <summary>
            /// Wing destroy particle effects.
            /// </summary>
            WingDestroyParticles = 4003,

            /// <summary>
            /// Shield destroy particle effects.
            /// </summary>
            ShieldDestroyParticles = 4004,

            /// <summary>
            /// Dust particle effects.
            /// </summary>
            DustParticles = 4005,

            /// <summary>
            /// Acid particle effects.
            /// </summary>
            AcidParticles = 4006,

            /// <summary>
            /// Acid pool particle effects.
            /// </summary>
            AcidPoolParticles = 4007,

            /// <summary>
            /// Acid burst particle effects.
            /// </summary>
            AcidBurstParticles = 4008,

            /// <summary>
            /// Artifact particle effects.
            /// </summary>
            ArtifactParticles = 4009,

            /// <summary>
            /// Fireworks particle effects.
            /// </summary>
            FireworksParticles = 4010,

            /// <summary>
            /// The time particle effects.
            /// </summary>
            TimeParticles = 4011,

            /// <summary>
            /// The time destroy particle effects.
            /// </summary>
            TimeDestroyParticles = 4012,

            /// <summary>
            /// The frost effects trailing from the projectile's fizzle
            /// </summary>
            FrostTrailParticles = 4013,

            /// <summary>
            /// The frost effects when hitting the tile below
            /// </summary>
            FrostFizzleParticles = 4014,

            /// <summary>
            /// The frost particles from hitting a non-lethal enemy or anything
            /// </summary>
            FrostImpactParticles = 4015,

            /// <summary>
            /// Swirls of snow around a character while frozen
            /// </summary>
            Freeze = 4016,

            /// <summary>
            /// Snow particle effects.
            /// </summary>
            SnowParticles = 5001,

            /// <summary>
            /// Frost ball projectiles.
            /// </summary>
            FrostBall = 5100,

            /// <summary>
            /// AOE attack effects.
            /// </summary>
            AOE = 6001,

            /// <summary>
            /// Swipe attack effects.
            /// </summary>
            Swipe = 6002,

            /// <summary>
            /// Fissure attack effects.
            /// </summary>
            Fissure = 6003,

            /// <summary>
            /// Fissure array attack effects.
            /// </summary>
            FissureArray = 6004,

            /// <summary>
            /// The dragon asset.
            /// </summary>
            Dragon = 6100,

            /// <summary>
            /// A hint for the player, i.e. direction for exit
            /// </summary>
            Hint = 7000,

        }

        #endregion

        #region SortingLayers

        /// <summary>
        /// The sorting layers in this game's Z-index
        /// </summary>
        public enum
            SortingLayers
        {
            /// <summary>
            /// The default index.
            /// </summary>
            Default = 0,

            /// <summary>
            /// Background elements such as collectables.
            /// </summary>
            Background = -1,

            /// <summary>
            /// Active game elements on top of everything else.
            /// </summary>
            Character = 1,
        }

        #endregion

        #region TilePlacementOptions

        /// <summary>
        /// The placement options for generated tiles
        /// </summary>
        public enum
            TilePlacementOption
        {
            /// <summary>
            /// Don't place.
            /// </summary>
            DontPlace = 0,

            /// <summary>
            /// Place.
            /// </summary>
            Place = 1,

            /// <summary>
            /// Place by chance.
            /// </summary>
            PlaceByChance = 2
        }

        #endregion

        #region TileSelection

        /// <summary>
        /// The types of tile selection options
        /// </summary>
        public enum
            TileSelection
        {
            /// <summary>
            /// Select a random tile from a chosen probability of tiles.
            /// </summary>
            Random = 0,

            /// <summary>
            /// Select the most likely tile based on neighbouring values.
            /// </summary>
            Nearest = 1
        }

        #endregion

        #region TileType

        /// <summary>
        /// The types of tiles.
        /// </summary>
        public enum
            TileType
        {
            /// <summary>
            /// A basic terrain.
            /// </summary>
            Basic = 0,

            /// <summary>
            /// A blocking terrain (stops player from moving).
            /// </summary>
            Blocking = 1,

            /// <summary>
            /// A falling terrain - the character will fall when over it.
            /// </summary>
            Falling = 2,

            /// <summary>
            /// A lethal terrain - the character will die if it is on top of it.
            /// </summary>
            Lethal = 3,

            /// <summary>
            /// A tower that spits projectiles.
            /// </summary>
            Tower = 4,

            /// <summary>
            /// Last tile to return back to title / start screen.
            /// </summary>
            Home = 5,

            /// <summary>
            /// Last tile that will transport player to social media platform for viewing videos of player's character.
            /// </summary>
            TV = 6,

            /// <summary>
            /// Last tile that will transport player to social media platform for viewing leaderboard.
            /// </summary>
            Leaderboard = 7,

            /// <summary>
            /// Last tile that will allow player to change their character.
            /// </summary>
            House = 8,

            /// <summary>
            /// A tile that will lead to a lucky draw, with chance at winning top rewards.
            /// </summary>
            Gift = 9,

            /// <summary>
            /// Last tile that will transport player to social media platform for viewing achievements.
            /// </summary>
            Achievements = 10,

            /// <summary>
            /// A tile that allows player to select a level in adventure mode.
            /// </summary>
            LevelSelect = 11,
        }

        #endregion

        #region TowerTurningType

        /// <summary>
        /// The types of towers.
        /// </summary>
        public enum
            TowerType
        {
            /// <summary>
            /// A linear tower (straight line).
            /// </summary>
            Linear = 1,

            /// <summary>
            /// A trajectory tower (arced trajectory).
            /// </summary>
            Trajectory = 2
        }

        #endregion

        #region WorldThemeType

        /// <summary>
        /// World themes. None is 0, so a default or unset theme field reads as None rather than as
        /// a real theme.
        /// </summary>
        public enum
            WorldThemeType
        {
            None = 0,
            /// <summary>
            /// Real themes run from 1 to 3 without gaps. A range check on a cast int (1 to 3) has
            /// to grow when a theme is added after Haunted.
            /// </summary>
            Grass = 1,
            Snow = 2,
            Haunted = 3
        }

        #endregion
}
