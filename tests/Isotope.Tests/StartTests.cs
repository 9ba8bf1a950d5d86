/*
 * Runs the loader through `Restart` and checks that it prints its progress from 0% to 90% and ends
 * on the scene with build index 1, where the game manager exists.
 */
using System.IO;
using Isotope.Components.Managers;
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
            // A Unity object converts to false once it is null or destroyed, so this passes only
            // when the manager is live.
            Assert.True(GameManager.Instance);
        }
    }
}
