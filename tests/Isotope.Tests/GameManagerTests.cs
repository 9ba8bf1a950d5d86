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
        public void PauseStopsTimeAndOnlyPlayRestoresTheGameSpeed()
        {
            EventManager.Global.Fire(Events.Game.HomeLeft);
            EventManager.Global.Fire(Events.Game.TimeScale, 0.5f);
            Assert.Equal(GamePhase.Started, GameManager.Instance.GamePhase);

            GameManager.Instance.OnPause();
            Assert.Equal(0f, Time.timeScale);
            GameManager.Instance.OnResume();
            Assert.Equal(PauseState.Resume, GameManager.Instance.PauseState);
            Assert.Equal(0f, Time.timeScale);

            EventManager.Global.Fire(Events.Game.Play);
            Assert.Equal(PauseState.Playing, GameManager.Instance.PauseState);
            Assert.Equal(0.5f, Time.timeScale);
            Assert.Equal(0.01f, Time.fixedDeltaTime, 5);
        }

        [Fact]
        public void PauseIsRefusedOutsideARun()
        {
            GameManager.Instance.OnPause();

            Assert.Equal(PauseState.Playing, GameManager.Instance.PauseState);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void TheGameModeChoiceIsSavedOnQuit()
        {
            Assert.Equal(GameMode.Challenge, GameManager.Instance.GameMode);
            GameManager.Instance.ToggleGameMode();
            Run("quit");

            Restart();

            Assert.Equal(GameMode.Adventure, GameManager.Instance.GameMode);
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
