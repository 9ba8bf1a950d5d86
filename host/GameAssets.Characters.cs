using System.Collections.Generic;
using Isotope.Data.Assets;
using Isotope.Data.EventData.Social;
using Isotope.Helpers.Enums;
using Spine.Unity;

namespace IsotopeHost
{
    /// <summary>
    /// The characters for sale (redshadow stays the free default), the coin packs with the prices
    /// the store gives them, the achievements, the ghost's tombstone, and the house and the gift
    /// tree on their tiles.
    /// </summary>
    public static partial class GameAssets
    {
        /// <summary>Product ids with the price the store shows for them; redshadow is not sold.</summary>
        public static readonly Dictionary<string, string> Prices = new Dictionary<string, string>
        {
            { "bluebolt", "$0.99" }, { "greenleaf", "$0.99" }, { "goldfang", "$1.99" }, { "nightowl", "$1.99" },
            { "coins500", "$0.99" }, { "coins1500", "$1.99" }, { "coins4000", "$4.99" }
        };

        public static readonly List<ConsumableAsset> CoinPacks = new List<ConsumableAsset>
        {
            CoinPack("coins500", 500), CoinPack("coins1500", 1500), CoinPack("coins4000", 4000)
        };

        public static readonly List<AchievementMapping> AchievementMappings = new List<AchievementMapping>
        {
            Achievement(Achievements.GrassHopper), Achievement(Achievements.MountainHopper), Achievement(Achievements.SkyHopper),
            Achievement(Achievements.StoneSlayer), Achievement(Achievements.WolfSlayer), Achievement(Achievements.BullSlayer)
        };

        public static readonly SkeletonDataAsset GhostArt = Art.Skeleton("GhostArt", null, "TombstoneIdle", 1f, "TombstoneExplode", 1f, "TombstoneHappy", 1f);

        /// <summary>The house and the gift tree standing on their tiles, which play on a visit.</summary>
        public static readonly SkeletonDataAsset HomeArt = Art.Skeleton("HomeArt", null, "HouseIdle", 1f, "HouseOpen", 0.5f, "TreeIdle", 1f, "TreeShake", 0.5f);

        /// <summary>Two more characters for sale, and the house and the gift tree on their tiles.</summary>
        private static void AddCharacters()
        {
            CharacterArt.skins.AddRange(new[] { "goldfang", "nightowl" });
            Characters.Add(Character("goldfang", "Gold Fang"));
            Characters.Add(Character("nightowl", "Night Owl"));
            Foreground(HomeTile(TileType.House), HomeArt, "HouseIdle", "HouseOpen");
            Foreground(HomeTile(TileType.Gift), HomeArt, "TreeIdle", "TreeShake");
        }

        private static ConsumableAsset CoinPack(string key, int coins)
        {
            var pack = Art.Asset<ConsumableAsset>(key);
            pack.Key = key;
            pack.CoinAmount = coins;
            return pack;
        }

        private static AchievementMapping Achievement(Achievements achievement)
        {
            return new AchievementMapping { Achievement = achievement, Id = achievement.ToString() };
        }
    }
}
