/*
 * Follows gold from the saves to the wallet. The prepare step sets 20 gold and a gift collected
 * just now before boot, so the chest first refuses to open; once the last gift is moved two
 * minutes back, stepping onto the chest again pays its random gold, and a bag spawned on a Basic
 * tile pays its own.
 */
using System;
using System.Linq;
using Isotope.Components.Collectables;
using Isotope.Components.Managers;
using Isotope.Components.Tiling;
using Isotope.Helpers.Enums;
using IsotopeHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Isotope.Tests
{
    public class GoldTests : GameTest
    {
        /// <summary>Past the tutorials, so gold comes out; the chest's timer was just restarted.</summary>
        public GoldTests() : base(() =>
        {
            LocalDataHelper.Tutorial = false;
            LocalDataHelper.ArtifactHint = false;
            LocalDataHelper.Gold = 20;
            LocalDataHelper.LastGiftCollected = DateTime.Now;
        })
        {
        }

        [Fact]
        public void GoldIsAddedToTheWalletAndTheChestOpensOnlyOnceItsTimerRanOut()
        {
            Assert.Equal("20©", Shown("Gold"));
            StartRun();
            var chest = GameObject.FindObjectOfType<Chest>();
            var chestCell = Look.Cell(chest.transform.position);
            Assert.StartsWith("ȸ¯00:5", Shown("ChestTimer"));

            Assert.True(HopTo(chestCell));
            // While the chest's timer is still running, standing on it adds no gold.
            Run("wait 0.5");
            Assert.Equal(20, LocalDataHelper.Gold);

            // Moving LastGiftCollected two minutes back lets the timer run out, and the hero steps
            // off and back on so the chest is entered again.
            LocalDataHelper.LastGiftCollected = DateTime.Now.AddMinutes(-2);
            Assert.True(HopTo(cell => !cell.Equals(chestCell)));
            Assert.True(HopTo(chestCell));
            Assert.Equal(20 + chest.GoldRandom, LocalDataHelper.Gold);
            Assert.Equal("+" + chest.GoldRandom, Shown("GoldGained"));
            // Once the chest has opened, the next gift's duration is 120.
            Assert.Equal(120, LocalDataHelper.NextGiftDuration);
            var next = Board().First(pair => pair.Value.TileAsset.IsTraversable && !pair.Key.Equals(HeroCell) && pair.Value.TileAsset.TileType == TileType.Basic);
            var bag = (Gold)CollectableManager.Instance.SpawnCollectable(next.Value, CollectableType.Bag);
            var before = LocalDataHelper.Gold;
            Assert.True(HopTo(next.Key));
            Assert.Equal(before + bag.GoldRandom, LocalDataHelper.Gold);
            Assert.Equal(LocalDataHelper.Gold + "©", Shown("Gold"));
            Run("wait 1");
            // A second after it opened, the chest is back in the pool.
            Assert.True(chest.Pooled);
        }
    }
}
