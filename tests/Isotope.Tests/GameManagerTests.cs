/*
 * Checks that pausing depends on the game phase: asking to pause outside a run leaves the state
 * Playing and time at scale 1, while losing focus after HomeLeft has fired pauses the game and
 * sets the time scale to 0.
 */
using Isotope.Components.Managers;
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using UnityEngine;
using Xunit;

namespace Isotope.Tests
{
    public class GameManagerTests : GameTest
    {
        [Fact]
        public void PauseIsRefusedOutsideARun()
        {
            GameManager.Instance.OnPause();

            Assert.Equal(PauseState.Playing, GameManager.Instance.PauseState);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void LosingFocusPausesARun()
        {
            EventManager.Global.Fire(Events.Game.HomeLeft);

            EngineLoop.SendApplicationFocus(false);

            Assert.Equal(PauseState.Paused, GameManager.Instance.PauseState);
            Assert.Equal(0f, Time.timeScale);
        }
    }
}
