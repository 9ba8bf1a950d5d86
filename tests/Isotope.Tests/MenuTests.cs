/*
 * Plays the game through scripted player input: `Run` takes commands such as "click Retry", "wait
 * 4" or a key name. The assertions then read UI visibility, the game phase, the score, gold and
 * saved prefs. The constructor seeds the local data every test starts from. The helpers find UI
 * objects by name, and `Die` ends a run the way a fall would. Tests that check persistence write
 * their prefs by flushing, quitting or losing focus, then call `Restart` and read the values back.
 * Where a test changes the screen resolution, it restores it in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using Isotope.Components.Managers;
using Isotope.Components.Tiling;
using Isotope.Components.UI;
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using IsotopeHost;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Isotope.Tests
{
    /// <summary>The end of a run and the menus, played from the home board with 100 gold.</summary>
    public class MenuTests : GameTest
    {
        /// <summary>
        /// Each test starts with the tutorial off, 100 gold and an adventure top score of 18. The
        /// level select tests treat 18 as enough to show the first boss and 14 as too low.
        /// </summary>
        public MenuTests() : base(() =>
        {
            LocalDataHelper.Tutorial = false;
            LocalDataHelper.Gold = 100;
            LocalDataHelper.TopScoreAdventure = 18;
        })
        {
        }

        private static GameObject UI(string name)
        {
            // `Single` throws if no RectTransform has this name or more than one does, so every
            // name the tests look up must match exactly one object.
            return GameObject.FindObjectsOfType<RectTransform>().Single(r => r.name == name).gameObject;
        }

        private static bool Visible(string name)
        {
            // Visibility is the negation of `Look.Hidden` on the object's transform.
            return !Look.Hidden(UI(name).transform);
        }

        /// <summary>A summary button that has slid in.</summary>
        private static bool Offered(string name)
        {
            // Visibility alone is not enough; the button must also sit horizontally centred. For
            // example, an `anchorMin.x` of 0.495 counts as offered, while 1.0, a button still off
            // to the side, does not.
            return Visible(name) && Math.Abs(((RectTransform)UI(name).transform).anchorMin.x - 0.5f) < 0.01f;
        }

        private static string Text(string name)
        {
            // This throws if the named object carries no `Text` component.
            return UI(name).GetComponent<Text>().text;
        }

        /// <summary>Hops off the board's left edge; the kill cam's photo comes as it would.</summary>
        private void Die()
        {
            // The hop must kill the hero, otherwise the death-shot event below would describe a
            // run that is still going.
            HopOffTheBoard();
            Assert.False(Hero.IsAlive);
            // Fires a screen-sized texture as the kill cam's photo, which the summary then shows
            // in its `DeathShot` image.
            EventManager.Global.Fire(Events.Player.DeathShot, new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32));
            // Four seconds leaves the summary time to come up before callers inspect it.
            Run("wait 4");
        }

        /// <summary>A run that reached level 2 with 6 points, as the summary's retry starts it.</summary>
        private void RetryAt6Points()
        {
            // The event carries the score of 6, and the retry test below expects it to put the run
            // on level 2.
            EventManager.Global.Fire(Events.Game.Retry, 6);
            Run("wait 4");
            // A guard so that callers know a run is under way before they kill the hero.
            Assert.Equal(GamePhase.Started, GameManager.Instance.GamePhase);
        }

        [Fact]
        public void TheSummaryShowsTheRunAndTheAllowedButtonsAndContinueFadesBackToAFreshHome()
        {
            // At home, before any run, the fade cover is hidden.
            Assert.False(Visible("Cover"));
            StartRun();
            CollectAnArtifact();
            Die();

            // The share card and the top score both show this run's score, and the `NewTopScore`
            // badge appears with them.
            var score = ScoreOverlay.Instance.Score.ToString();
            Assert.Equal(score, Text("ShareScore"));
            Assert.True(Visible("ShareScore") && Visible("NewTopScore") && Offered("Continue") && Visible("Share"));
            Assert.Equal(score, Text("TopScore"));
            // In the default mode, neither retry nor rating is offered and no replay button shows.
            Assert.False(Offered("Retry") || Offered("RetryAd") || Offered("Rate") || Visible("Replay"));
            var photo = (RectTransform)UI("DeathShot").transform;
            Assert.NotNull(photo.GetComponent<RawImage>().texture);
            // The photo's height in anchor units equals the screen's 1920/1080 aspect, about
            // 1.778, and a min + max of 1 centres it vertically. That gives `anchorMin.y` ≈ -0.389
            // and `anchorMax.y` ≈ 1.389.
            Assert.Equal(1920f / 1080f, photo.anchorMax.y - photo.anchorMin.y, 3);
            Assert.Equal(1f, photo.anchorMax.y + photo.anchorMin.y, 3);

            // Continue raises the cover at once, and it fades out again within the following four
            // seconds.
            Run("click Continue");
            Assert.True(Visible("Cover"));
            Run("wait 4");
            Assert.False(Visible("Cover"));
            Assert.False(Visible("ShareScore"));
            Assert.Equal(GamePhase.Home, GameManager.Instance.GamePhase);
            Assert.True(Hero.IsAlive);
            // A fresh home board is recognised by its House tile, with the score reset and hidden.
            Assert.Contains(Board().Values, tile => tile.TileAsset.TileType == TileType.House);
            Assert.Equal(0, ScoreOverlay.Instance.Score);
            Assert.False(Visible("Score"));
        }

        [Fact]
        public void RetryInAdventureCostsGoldAndRestartsAtTheLevelReachedAndTheAdRetryIsFree()
        {
            // At home, Mode switches from the default Challenge to Adventure, and the retry offers
            // only appear in that mode.
            Run("click Mode");
            RetryAt6Points();
            Die();
            // At level 2 the paid retry is labelled 2 gold and costs exactly that: 100 becomes 98
            // below.
            Assert.Equal("Retry 2©", Text("Retry"));
            Assert.True(Offered("Retry") && Offered("RetryAd"));

            Run("click Retry", "wait 4");
            Assert.Equal(GamePhase.Started, GameManager.Instance.GamePhase);
            Assert.Equal(2, TileManager.Instance.Level);
            Assert.Equal(6, ScoreOverlay.Instance.Score);
            Assert.Equal(98, LocalDataHelper.Gold);
            // Once the retry has started a new run, Continue is no longer on screen.
            Assert.False(Visible("Continue"));
            // The reset let go of the artifacts left on the board; only the new grid's count.
            Assert.Equal(3, CollectableManager.Instance.Artifacts.Count);

            Die();
            // A two-second ad ends well inside the six-second wait, so the run has already
            // restarted when it is checked.
            Advertisement.AdDuration = 2f;
            Run("click RetryAd");
            Assert.True(Advertisement.isShowing);
            Run("wait 6");
            Assert.Equal(GamePhase.Started, GameManager.Instance.GamePhase);
            Assert.Equal(6, ScoreOverlay.Instance.Score);
            // Gold is unchanged at 98, so the ad-backed retry costs nothing.
            Assert.Equal(98, LocalDataHelper.Gold);
        }

        [Fact]
        public void ThePaidRetryNeedsEnoughGoldAndNeitherRetryIsOfferedInChallenge()
        {
            // With 1 gold flushed and reloaded, the wallet is below the 2-gold retry price, so
            // only the ad retry is offered.
            LocalDataHelper.Gold = 1;
            CachedPlayerPrefs.Flush();
            Restart();
            Run("click Mode");
            RetryAt6Points();
            Die();
            Assert.False(Offered("Retry"));
            Assert.True(Offered("RetryAd"));

            // Continuing home and pressing Mode again switches from Adventure back to Challenge.
            Run("click Continue", "wait 4", "click Mode");
            Assert.Equal(GameMode.Challenge, GameManager.Instance.GameMode);
            RetryAt6Points();
            Die();
            Assert.True(Offered("Continue"));
            // In Challenge only Continue is offered, whatever the gold.
            Assert.False(Offered("Retry") || Offered("RetryAd"));
        }

        [Fact]
        public void ThePauseButtonStopsTimeAndResumeCountsDownBeforePlayGoesOn()
        {
            StartRun();
            // Collects every `TickTock` event, so that the countdown ticks can be counted
            // afterwards.
            var ticks = Listen(Events.UI.TickTock);
            Run("click Pause");
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Visible("PausePanel") && Visible("Resume"));
            // Input is ignored while paused, so the hero stays on its cell.
            var cell = HeroCell;
            Run("up");
            Assert.Equal(cell, HeroCell);

            // On the pause panel, the pause key starts a three-second countdown in place of an
            // instant resume.
            Run("pause");
            Assert.False(Visible("Resume"));
            Assert.Equal("3", Text("Count"));
            Run("wait 1");
            // The count drops each second even though `timeScale` stays 0 throughout.
            Assert.Equal("2", Text("Count"));
            Assert.Equal(0f, Time.timeScale);
            Run("wait 2");
            // One tick per count, 3 in all, and only then does time run again and the panel close.
            Assert.Equal(3, ticks.Count);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Visible("PausePanel"));
            Assert.Equal(PauseState.Playing, GameManager.Instance.PauseState);

            // During a run the menu key pauses the game; at home, the next test shows it opening
            // the options panel.
            Run("menu");
            Assert.Equal(PauseState.Paused, GameManager.Instance.PauseState);
        }

        [Fact]
        public void OptionsAreSavedAndAppliedAndBatterySaverLastsOneSession()
        {
            // The mixer is read directly, so the test checks the applied volumes and not just the
            // toggle states.
            var mixer = GameObject.FindObjectOfType<Scripts.Isotope.Components.Managers.MixerManager>().Master.audioMixer;
            Run("menu");
            Assert.True(Visible("OptionsPanel"));
            // Flips every option once, then Save closes the panel and applies them.
            Run("click Sound", "click Music", "click Battery", "click Record", "click Reminders", "click Save");
            Assert.False(Visible("OptionsPanel"));
            float volume;
            // -80 dB is the audio mixer's floor, so both channels are muted.
            Assert.True(mixer.GetFloat("SoundVolume", out volume) && volume == -80f);
            Assert.True(mixer.GetFloat("MusicVolume", out volume) && volume == -80f);
            // Battery saver caps the frame rate at 30.
            Assert.Equal(30, Application.targetFrameRate);

            Run("quit");
            // After a quit and restart the mutes persist, but the frame rate is back at 60 and
            // `BatterySaver` reads false, so that option lasts one session.
            Restart();
            mixer = GameObject.FindObjectOfType<Scripts.Isotope.Components.Managers.MixerManager>().Master.audioMixer;
            Assert.True(mixer.GetFloat("SoundVolume", out volume) && volume == -80f);
            Assert.True(mixer.GetFloat("MusicVolume", out volume) && volume == -80f);
            Assert.Equal(60, Application.targetFrameRate);
            // Auto-record and reminders were flipped from their defaults (off and on) and stay
            // that way, and the toggles show the saved states.
            Assert.True(LocalDataHelper.AutoRecord && !LocalDataHelper.Reminders && !LocalDataHelper.BatterySaver);
            Assert.False(UI("Sound").GetComponent<Toggle>().isOn);
            Assert.True(UI("Record").GetComponent<Toggle>().isOn);
        }

        [Fact]
        public void AtHomeTheModeButtonAndKeySwitchTheModeAndTheLabelAndTheChoiceIsSaved()
        {
            // At home the label shows the current mode, Challenge by default, and the pause key
            // switches it like the Mode button does.
            Assert.Equal("Challenge", Text("Mode"));
            Run("pause");
            Assert.Equal(GameMode.Adventure, GameManager.Instance.GameMode);
            Assert.Equal("Adventure", Text("Mode"));
            // Two clicks return to Adventure, and quitting writes the choice so that it survives
            // the restart.
            Run("click Mode", "click Mode", "quit");
            Restart();
            Assert.Equal(GameMode.Adventure, GameManager.Instance.GameMode);
            Assert.Equal("Adventure", Text("Mode"));
            StartRun();
            // The mode switch is hidden once a run has started.
            Assert.False(Visible("Mode"));
        }

        [Fact]
        public void TheLevelSelectTileSellsTheUnlockedBossLevelsAndCancelLetsTheHeroHopOff()
        {
            var levelSelect = CellOf(TileType.LevelSelect);
            // Hopping onto the level select tile opens the panel. With a top score of 18 only the
            // first boss shows, priced at 6 gold.
            Assert.True(HopTo(levelSelect));
            Assert.True(Visible("LevelSelectPanel") && Visible("Level1"));
            Assert.Equal("Stone Golem 6©", Text("Level1"));
            Assert.False(Visible("Level2"));
            // While the panel is open, moves are ignored.
            Run("up");
            Assert.Equal(levelSelect, HeroCell);

            Run("click Cancel");
            Assert.False(Visible("LevelSelectPanel"));
            // Cancel hops the hero one cell to the right, off the tile.
            Assert.Equal(new Vector2Int(levelSelect.x + 1, levelSelect.y), HeroCell);

            // Hopping left onto the tile reopens the panel. Buying the first boss starts an
            // Adventure run at level 5 with 15 points and takes 6 gold: 100 becomes 94.
            Run("left", "click Level1", "wait 4");
            Assert.Equal(GamePhase.Started, GameManager.Instance.GamePhase);
            Assert.Equal(GameMode.Adventure, GameManager.Instance.GameMode);
            Assert.Equal(5, TileManager.Instance.Level);
            Assert.Contains("boss: Stone Golem", Look.Describe());
            Assert.Equal(15, ScoreOverlay.Instance.Score);
            Assert.Equal(94, LocalDataHelper.Gold);
            Assert.True(Hero.IsAlive);
        }

        [Fact]
        public void LevelSelectShowsOnlyBossesTheTopScoreUnlockedAndDisablesThoseTooDear()
        {
            // A top score of 14 is below the unlock for the first boss, so its button stays
            // hidden.
            LocalDataHelper.TopScoreAdventure = 14;
            Assert.True(HopTo(CellOf(TileType.LevelSelect)));
            Assert.True(Visible("LevelSelectPanel"));
            Assert.False(Visible("Level1"));
            Run("click Cancel");

            LocalDataHelper.TopScoreAdventure = 15;
            // 15 unlocks the boss, but 5 gold is less than its 6-gold price, so the button shows
            // but is disabled.
            LocalDataHelper.Gold = 5;
            Run("left");
            Assert.True(Visible("Level1"));
            Assert.False(UI("Level1").GetComponent<Button>().interactable);
            Run("click Level1", "wait 4");
            // Clicking the disabled button changes nothing: the game stays home and the panel
            // stays open.
            Assert.Equal(GamePhase.Home, GameManager.Instance.GamePhase);
            Assert.True(LevelSelectOverlay.Instance.IsOpen);

            // The tile given a plain asset, as a pooled one is reused, opens nothing.
            Run("click Cancel");
            var levelSelect = CellOf(TileType.LevelSelect);
            // `Turn` gives the tile a Basic asset, and from then on landing on it opens no panel.
            Turn(levelSelect, GameAssets.GridTiles[TileType.Basic]);
            Run("left");
            Assert.Equal(levelSelect, HeroCell);
            Assert.False(LevelSelectOverlay.Instance.IsOpen);
        }

        [Fact]
        public void TheTvTilePlaysAnAdAndPaysItsRewardIntoTheWallet()
        {
            // The ad lasts three seconds, so at two seconds it is still showing, the cover is up
            // and moves are ignored.
            Advertisement.AdDuration = 3f;
            var tv = CellOf(TileType.TV);
            Assert.True(HopTo(tv));
            Run("wait 2");
            Assert.True(Advertisement.isShowing);
            Assert.True(Visible("Cover"));
            Run("left");
            Assert.Equal(tv, HeroCell);

            Run("wait 4");
            // After the ad, the reward adds between 50 and 59 to the 100 gold. The wallet label
            // matches the new total, and the hero has hopped left off the TV.
            Assert.InRange(LocalDataHelper.Gold, 150, 159);
            Assert.Equal(LocalDataHelper.Gold + "©", Text("Gold"));
            Assert.False(Visible("Cover"));
            Assert.Equal(new Vector2Int(tv.x - 1, tv.y), HeroCell);

            // The tile given a plain asset, as a pooled one is reused, plays no ad.
            Turn(tv, GameAssets.GridTiles[TileType.Basic]);
            // Once the tile holds a Basic asset, the hero stays on it with no ad.
            Run("right", "wait 2");
            Assert.Equal(tv, HeroCell);
            Assert.False(Advertisement.isShowing);
        }

        [Fact]
        public void AutoRecordRecordsARunAndTheSummarySharesThePhotoTheVideoAndRatesOnce()
        {
            // The videos feed and rating are offered on phones only; rating from the 30th play.
            Application.SetPlatform(RuntimePlatform.IPhonePlayer);
            // 29 plays are flushed and reloaded, so that this session reaches the play count where
            // rating is offered.
            LocalDataHelper.PlayCount = 29;
            CachedPlayerPrefs.Flush();
            Restart();
            Assert.Contains("[Everyplay] opens /feed/game", Printed(() => Run("click Videos")));
            // Turning on Record in options makes the next run record until the hero dies, after
            // which the summary offers Replay.
            Run("click Options", "click Record", "click Save");
            StartRun();
            Assert.True(Everyplay.IsRecording());
            Die();
            Assert.False(Everyplay.IsRecording());
            Assert.True(Visible("Replay"));

            // Share, Replay and Rate each print through their service. Sharing the photo also
            // writes share.png and logs the share to analytics.
            var printed = Printed(() => Run("click Share", "click Replay", "click Rate"));
            Assert.Contains("[Share sheet] I got 0 points playing as Red Shadow", printed);
            Assert.True(File.Exists(Path.Combine(DataPath, "share.png")));
            Assert.Contains("[Everyplay] share the last video character=Red Shadow score=0", printed);
            Assert.Contains("[Application] open", printed);
            Assert.Contains("[Analytics] SharePhoto", printed);
            Run("quit");
            // The rating is persisted, so after a quit and restart it is still set.
            Restart();
            Assert.True(LocalDataHelper.Rated);
        }

        [Fact]
        public void MusicFollowsTheWorldThemeAndTheBoss()
        {
            var music = GameObject.FindObjectOfType<MusicManager>();
            var sources = GameObject.FindObjectsOfType<AudioSource>();
            // Exactly one source must be playing when this is read, because `Single` throws
            // otherwise.
            Func<AudioClip> playing = () => sources.Single(source => source.isPlaying).clip;
            Assert.Equal(GameAssets.Theme.Music, playing());

            // The boss event is sent straight to the music manager. One second in, both sources
            // play during the cross-fade; after three seconds only the boss music remains.
            music.OnEvent(Events.Game.SpawnBoss, null);
            Run("wait 1");
            Assert.Equal(2, sources.Count(source => source.isPlaying));
            Run("wait 2");
            Assert.Equal(GameAssets.BossMusic, playing());

            // Defeating the boss fades back to the theme music within three seconds.
            music.OnEvent(Events.Player.DefeatedBoss, null);
            Run("wait 3");
            Assert.Equal(GameAssets.Theme.Music, playing());
        }

        [Fact]
        public void AnalyticsReportsTheGamesMilestonesAndAFailedPurchasesReasonThroughTheStandIn()
        {
            // Milestones come on every tenth level only: level 0 is one, level 2 is not.
            var analytics = GameObject.FindObjectOfType<AnalyticsManager>();
            Assert.Contains(Events.Game.LevelUp, analytics.GlobalSubscribedEvents);
            // Called at home, where the level is still 0, a level-up prints a milestone.
            Assert.Contains("[Analytics] Milestone", Printed(() => analytics.OnEvent(Events.Game.LevelUp, null)));

            var printed = Printed(() =>
            {
                StartRun();
                Die();
            });
            Assert.Contains("[Analytics] GameStart", printed);
            Assert.Contains("[Analytics] GameOver", printed);
            // A fall death reports its damage type with the game-over event.
            Assert.Contains("Damage=Fall", printed);
            Run("click Continue", "wait 4", "click Mode");
            // Retrying at 6 points puts the run on level 2, so the next level-up prints no
            // milestone.
            Assert.Contains("[Analytics] Retry", Printed(RetryAt6Points));
            Assert.DoesNotContain("Milestone", Printed(() => analytics.OnEvent(Events.Game.LevelUp, null)));

            // The failure reason passed as event data appears in the analytics output as its enum
            // name.
            printed = Printed(() => EventManager.Global.Fire(Events.IAP.FailPurchase, PurchaseFailureReason.PaymentDeclined));
            Assert.Contains("[Analytics] PurchaseFail", printed);
            Assert.Contains("Error=PaymentDeclined", printed);
        }

        [Fact]
        public void TheScreenshotKeysWorkAndAnAspectChangeMovesTheCameraAndTheSummaryLayout()
        {
            var camera = Camera.main;
            var portrait = camera.fieldOfView;
            var photo = (RectTransform)UI("PhotoGroup").transform;
            var mode = UI("Mode");
            // In portrait the photo group's anchors start at y = 0.5.
            Assert.Equal(0.5f, photo.anchorMin.y, 3);
            try
            {
                // Z switches to a 1920-wide landscape screen. That narrows the camera's field of
                // view and moves the photo group's right anchor to 0.6.
                Run("key Z");
                Assert.Equal(1920, Screen.width);
                Assert.True(camera.fieldOfView < portrait);
                Assert.Equal(0.6f, photo.anchorMax.x, 3);

                // O takes a set of screenshots and hides the Mode button while it does. After two
                // seconds there are three of them, one at 1536x2048, and Mode is back.
                var printed = Printed(() => Run("key O"));
                Assert.False(mode.activeInHierarchy);
                printed += Printed(() => Run("wait 2"));
                Assert.Equal(3, printed.Split("[Application] screenshot").Length - 1);
                Assert.Contains("x2048.png (1536x2048)", printed);
                Assert.True(mode.activeInHierarchy);

                // P toggles pause directly, stopping and then restarting time.
                Run("key P");
                Assert.Equal(0f, Time.timeScale);
                Run("key P");
                Assert.Equal(1f, Time.timeScale);
            }
            finally
            {
                // Restores the portrait screen even when an assertion above fails.
                Screen.SetResolution(1080, 1920, false);
            }
        }

        [Fact]
        public void PrefsAreSavedWhenTheAppLosesFocusOrGoesToTheBackground()
        {
            // Losing focus writes the prefs, so the Adventure choice survives the restart.
            Run("click Mode", "focus off", "focus on");
            Restart();
            Assert.Equal(GameMode.Adventure, GameManager.Instance.GameMode);

            // Going to the background writes them too, so the switch back to Challenge survives.
            Run("click Mode", "background", "foreground");
            Restart();
            Assert.Equal(GameMode.Challenge, GameManager.Instance.GameMode);

            // Without a focus loss, background or quit, the click is not written: after the
            // restart the mode is still Challenge.
            Run("click Mode");
            Restart();
            Assert.Equal(GameMode.Challenge, GameManager.Instance.GameMode);
        }
    }
}
