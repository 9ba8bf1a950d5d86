using System;
using System.IO;
using Isotope.Components.Managers;
using Isotope.Helpers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Isotope.Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void TheLoaderShowsItsProgressAndReachesTheGameScene()
        {
            var output = Printed(Restart);

            Assert.Contains("Progress: 0%", output);
            Assert.Contains("Progress: 90%", output);
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            Assert.True(GameManager.Instance);
            Assert.True(EventManager.Global.IsGlobal);
        }

        [Fact]
        public void PrefsSurviveAFlushAndAreLostWithoutOne()
        {
            LocalDataHelper.Gold = 120;
            LocalDataHelper.LastGiftCollected = new DateTime(2026, 12, 1, 8, 30, 0);
            LocalDataHelper.OwnCharacter("bluecat");
            CachedPlayerPrefs.Flush();
            LocalDataHelper.PlayCount = 9;

            Restart();

            Assert.Equal(120, LocalDataHelper.Gold);
            Assert.Equal(new DateTime(2026, 12, 1, 8, 30, 0), LocalDataHelper.LastGiftCollected);
            Assert.True(LocalDataHelper.OwnsCharacter("bluecat"));
            Assert.Equal(1, CachedPlayerPrefs.GetInt("bluecat"));
            Assert.Equal(0, LocalDataHelper.PlayCount);
            Assert.True(LocalDataHelper.Sound);
        }
    }
}
