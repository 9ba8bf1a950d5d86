using System.Collections.Generic;
using Isotope.Data.Assets;
using Isotope.Helpers.Enums;
using Spine.Unity;
using UnityEngine;

namespace IsotopeHost
{
    /// <summary>
    /// Hazard data: the power-ups the fireflies carry, the dragons, the lethal and tower tiles and
    /// the bosses. The fields here use only each other; what needs the rest of the world is made
    /// and put into it by AddHazardsToWorld.
    /// </summary>
    public static partial class GameAssets
    {
        public static readonly SkeletonDataAsset FireFlyArt = Art.Skeleton("FireFlyArt", new[] { "Wings", "Shield", "Time" }, "Fly", 1f);
        public static readonly SkeletonDataAsset DragonArt = Art.Skeleton("DragonArt", null, "Idle", 1f, "Attack", 1f);

        public static readonly PowerUpAsset Wings = PowerUp("Wings", new Color(0.6f, 0.8f, 1f), p => p.Flying = true);
        public static readonly PowerUpAsset Shield = PowerUp("Shield", new Color(1f, 0.85f, 0.3f), p => p.HasShield = true);
        public static readonly PowerUpAsset Haste = PowerUp("Haste", new Color(0.6f, 1f, 0.6f), p => p.SpeedFactor = 0.6f);

        public static readonly FireFlyAsset WingFly = FireFly(Wings, "Wings", PoolableType.WingParticles, PoolableType.WingDestroyParticles);
        public static readonly FireFlyAsset ShieldFly = FireFly(Shield, "Shield", PoolableType.ShieldParticles, PoolableType.ShieldDestroyParticles);
        public static readonly FireFlyAsset TimeFly = FireFly(Haste, "Time", PoolableType.TimeParticles, PoolableType.TimeDestroyParticles);
        public static readonly List<FireFlyAsset> FireFlies = Art.List(WingFly, ShieldFly, TimeFly);

        /// <summary>One dragon for each way a fireball can cross a board.</summary>
        public static readonly List<DragonAsset> Dragons = Art.List(
            Dragon("NorthDragon", Vector3.forward), Dragon("SouthDragon", Vector3.back),
            Dragon("EastDragon", Vector3.right), Dragon("WestDragon", Vector3.left));

        public static TileAsset Spikes { get; private set; }
        public static TileAsset Cannon { get; private set; }
        public static TileAsset Mortar { get; private set; }
        public static TileAsset Turret { get; private set; }
        public static BossAsset SwipeBoss { get; private set; }
        public static BossAsset FissureBoss { get; private set; }

        /// <summary>
        /// Once, as the world outlives scene loads: lethal and tower tiles join the tile groups
        /// (the layouts say where they go), dragons join the grids from the hills on, and the
        /// arenas get spikes to lure their boss onto, with two more arenas at levels 10 and 15.
        /// </summary>
        private static void AddHazardsToWorld()
        {
            Spikes = LethalTile("Spikes", DamageType.None, PoolableType.DustParticles);
            Cannon = TowerTile("Cannon", TowerType.Linear, false, PoolableType.Projectile, 3, 3, 3, 3);
            Mortar = TowerTile("Mortar", TowerType.Trajectory, false, PoolableType.FrostBall, 3, 3, 3, 3);
            Turret = TowerTile("Turret", TowerType.Linear, true, PoolableType.Projectile, 0, 0, 4, 0);

            World.TileGroups[0].TileAssets.AddRange(Art.List(Spikes, Cannon, Mortar, Turret));
            World.TileGroups[0].DragonAssets.AddRange(Dragons);
            World.LayoutForLevel(2).DragonChance = 0.25f;
            World.LayoutForLevel(6).DragonChance = 0.5f;

            SwipeBoss = MakeBoss("ThornKnight", "Thorn Knight", AttackType.Swipe, 1.5f, 60, 100);
            FissureBoss = MakeBoss("MagmaTitan", "Magma Titan", AttackType.Fissure, 3f, 60, 100);
            var arena = World.BossLayouts[0];
            foreach (var boss in new[] { SwipeBoss, FissureBoss })
            {
                var next = Layout(boss.name + "Arena", arena.StartLevel + 5 * World.BossLayouts.Count, arena.Dimensions);
                next.TileConfig.AddRange(arena.TileConfig);
                next.Boss = boss;
                World.BossLayouts.Add(next);
            }
            foreach (var layout in World.BossLayouts)
            {
                layout.TileConfig.Add(Config(TileType.Lethal, 3, 5, 0.3f));
            }
            World.BossTileGroup.TileAssets.Add(Spikes);
        }

        private static PowerUpAsset PowerUp(string name, Color tint, System.Action<PowerUpAsset> effect)
        {
            var powerUp = Art.Asset<PowerUpAsset>(name);
            powerUp.Duration = 8f;
            powerUp.Tint = tint;
            effect(powerUp);
            return powerUp;
        }

        private static FireFlyAsset FireFly(PowerUpAsset powerUp, string skin, PoolableType active, PoolableType destroy)
        {
            var firefly = Art.Asset<FireFlyAsset>(skin + "FireFly");
            firefly.Sprite = FireFlyArt;
            firefly.Skin = skin;
            firefly.ActivateAnimation = "Fly";
            firefly.ActiveParticle = active;
            firefly.DestroyParticle = destroy;
            firefly.Lifetime = 12f;
            firefly.PowerUpAsset = powerUp;
            return firefly;
        }

        /// <summary>It comes down from behind the edge it fires from and climbs away the same way.</summary>
        private static DragonAsset Dragon(string name, Vector3 direction)
        {
            var dragon = Art.Asset<DragonAsset>(name);
            dragon.FlyInOffset = 4f * Vector3.up - 3f * direction;
            dragon.FlyOutOffset = 5f * Vector3.up - 4f * direction;
            dragon.FlyInDuration = 1f;
            dragon.FlyOutDuration = 1f;
            dragon.AttackDuration = 1.5f;
            dragon.CastPoint = 0.6f;
            dragon.ProjectileType = PoolableType.Projectile;
            dragon.ProjectileDirection = direction;
            dragon.IdleAnimation = "Idle";
            dragon.AttackAnimation = "Attack";
            return dragon;
        }

        /// <summary>
        /// A tile that interacts on its own, so its foreground layer too has a skeleton that can
        /// go back to idle.
        /// </summary>
        private static TileAsset HazardTile(string name, TileType type, bool traversable, float interactDuration)
        {
            var tile = Tile(name, type, traversable, false, 0f);
            tile.InteractDuration = interactDuration;
            Foreground(tile, TileArt, "Idle", "Interact");
            return tile;
        }

        /// <summary>Deadly for LethalDuration in each cycle of InteractDuration plus Interval.</summary>
        private static TileAsset LethalTile(string name, DamageType damage, PoolableType particle)
        {
            var tile = HazardTile(name, TileType.Lethal, true, 2f);
            tile.LethalTileAsset = Art.Asset<LethalTileAsset>(name + "Cycle");
            tile.LethalTileAsset.Name = name;
            tile.LethalTileAsset.Interval = 1f;
            tile.LethalTileAsset.PreDuration = 0.5f;
            tile.LethalTileAsset.LethalDuration = 1f;
            tile.LethalTileAsset.DamageType = damage;
            tile.LethalTileAsset.Particle = particle;
            return tile;
        }

        private static TileAsset TowerTile(string name, TowerType type, bool autoShoot, PoolableType projectile, int left, int right, int forward, int back)
        {
            var tile = HazardTile(name, TileType.Tower, false, 1f);
            var tower = Art.Asset<TowerTileAsset>(name + "Aim");
            tower.Classification = name;
            tower.TowerType = type;
            tower.AutoShoot = autoShoot;
            tower.Projectile = projectile;
            tower.ProjectileOffset = new Vector3(0f, 0.5f, 0f);
            tower.LeftRange = left;
            tower.RightRange = right;
            tower.ForwardRange = forward;
            tower.BackRange = back;
            tower.ShootDelay = 0.4f;
            tower.ShootInterval = 2f;
            tower.ShootIntervalPerLevel = -0.05f;
            tower.MaxShootInterval = 1f;
            tile.TowerTileAsset = tower;
            return tile;
        }
    }
}
