/*
 * Runs the game's lifecycle from global events. It exposes through public getters the phase (set
 * to Home, CharacterSelect, Started or Stopped), the pause state and the game mode, and it sets
 * Time.timeScale, fixedDeltaTime and the target frame rate. Startup is a chain of request and
 * reply events begun in Start. A run ends with Defeat and the summary, followed by a reset or a
 * retry that fades, reloads and restarts. Pausing stops time at once, but resuming only marks the
 * state until Game.Play restarts time.
 */
using Isotope.Components.Animator;
using Isotope.Components.Cameras;
using Isotope.Components.Projectiles;
using Isotope.Helpers;
using Wait = Isotope.Helpers.Constants.Wait;
using Isotope.Helpers.Enums;
using UnityEngine;

namespace Isotope.Components.Managers
{
    public class GameManager : BaseComponent
    {
        private static int[] EventTypes =
        {
            Events.Game.Defeat,
            Events.Game.HomeLeft,
            Events.Ads.Finish,
            Events.Init.CharactersFinish,
            Events.Init.AdsFinish,
            Events.Init.SocialFinish,
            Events.UI.ShowCharacterSelect,
            Events.UI.FinishCharacterSelect,
            Events.Game.Play,
            Events.Options.BatterySaver,
            Events.Game.Freeze,
            Events.Game.Unfreeze,
            Events.UI.HideSummary,
            Events.Game.Retry,
            Events.Game.TimeScale,
            Events.Keys.Menu,
            Events.Keys.Pause
        };

        /// <summary>
        /// Inspector flag: when set, every launch zeroes the challenge top score and turns the hint
        /// and tutorial flags listed in Awake back on.
        /// </summary>
        public bool ResetTutorials;

        /// <summary>
        /// True from the Init.Social request until its Init.SocialFinish reply.
        /// </summary>
        private bool _pendingSocial;
        /// <summary>
        /// Set by Game.Freeze and cleared by Game.Unfreeze; while it is set, losing focus or
        /// pausing the app does not call Pause.
        /// </summary>
        private bool _freezeGame;

        private Coroutine TimeScaleCoroutine;

        /// <summary>
        /// Set in Awake; the latest GameManager to wake replaces any earlier one.
        /// </summary>
        public static GameManager Instance { get; private set; }

        /// <summary>
        /// ShowCharacterSelect and FinishCharacterSelect move this to CharacterSelect and back to
        /// Home. StartGame and GameRetry set Started, ShowSummary sets Stopped, and LoadHome sets
        /// Home.
        /// </summary>
        public GamePhase GamePhase { get; private set; }
        /// <summary>
        /// Only Pause sets Paused, only Resume sets Resume, and only Play sets Playing.
        /// </summary>
        public PauseState PauseState { get; private set; }
        public GameMode GameMode { get; private set; }

        private float _timeScale;
        /// <summary>
        /// Only applied while Time.timeScale is not 0. A speed set during pause or freeze is kept
        /// and applied later by Play or Game.Unfreeze. fixedDeltaTime follows the scale to keep
        /// 50 physics steps per real second: 0.5 gives 0.01.
        /// </summary>
        public float TimeScale
        {
            get { return _timeScale; }
            private set
            {
                _timeScale = value;

                if (Time.timeScale != 0)
                {
                    Time.timeScale = _timeScale;
                    Time.fixedDeltaTime = Time.timeScale * Constants.Settings.FixedDeltaTime;
                }
            }
        }

        public override void SubscribeEvents()
        {
            EventManager.Global.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                // Normal speed is stored for the next run; it reaches Time.timeScale only if time
                // is not stopped at this point.
                case Events.Game.Defeat:
                    StartCoroutine(ShowSummary());
                    TimeScale = 1f;
                    break;

                case Events.UI.HideSummary:
                    StartCoroutine(GameReset());
                    break;

                case Events.Game.Retry:
                    // The event data must be the boxed int score; any other type throws when
                    // unboxed.
                    StartCoroutine(GameRetry((int) data));
                    break;

                case Events.Game.HomeLeft:
                    StartGame();
                    break;

                case Events.Ads.Finish:
                    // After an ad, Options.Music is fired with no data.
                    EventManager.Global.Fire(Events.Options.Music);
                    break;

                case Events.Init.CharactersFinish:
                    // CharactersFinish, AdsFinish and SocialFinish are the replies in the startup
                    // chain begun in Start.
                    AdsStart();
                    break;

                case Events.Init.AdsFinish:
                    SocialStart();
                    break;

                case Events.Init.SocialFinish:
                    SocialFinish();
                    break;

                case Events.UI.ShowCharacterSelect:
                    // CharacterSelect is a phase in which neither key toggle does anything.
                    GamePhase = GamePhase.CharacterSelect;
                    break;

                case Events.UI.FinishCharacterSelect:
                    GamePhase = GamePhase.Home;
                    break;

                case Events.Game.Play:
                    Play();
                    break;

				case Events.Options.BatterySaver:
					SetFPS();
					break;
                
                case Events.Game.Freeze:
                    // Time stops without changing PauseState or firing Game.Pause, so listeners to
                    // Game.Pause, such as GameCamera, are not told.
                    Time.timeScale = 0f;
                    _freezeGame = true;
                    break;

                case Events.Game.Unfreeze:
                    // Restores time at the stored scale whatever PauseState is; fixedDeltaTime
                    // follows the same formula as the TimeScale setter.
                    Time.timeScale = TimeScale;
                    Time.fixedDeltaTime = Constants.Settings.FixedDeltaTime*TimeScale;
                    _freezeGame = false;
                    break;

                case Events.Game.TimeScale:
                    // The data must be a boxed float.
                    TimeScale = (float) data;
                    break;

                case Events.Keys.Menu:
                case Events.Keys.Pause:
                {
                    // Both events toggle pause while Started; at Home only Keys.Pause switches
                    // mode; other phases are ignored. While PauseState is Resume neither branch
                    // matches, so toggles do nothing until Play.
                    switch (GamePhase)
                    {
                        case GamePhase.Started:
                            switch (PauseState)
                            {
                                case PauseState.Paused:
                                    Resume(true);
                                    break;
                                case PauseState.Playing:
                                    Pause(true);
                                    break;
                            }
                            break;
                        case GamePhase.Home:
                            if (eventName == Events.Keys.Pause)
                            {
                                ToggleGameMode();
                            }
                            break;
                    }
                }
                    break;
            }
        }

        /// <summary>
        /// The phase becomes Stopped at once, so toggles stop pausing. Prefs are flushed before
        /// UI.ShowSummary is fired.
        /// </summary>
        private System.Collections.IEnumerator ShowSummary()
        {
            GamePhase = GamePhase.Stopped;

            yield return Wait.Two;
            CachedPlayerPrefs.Flush();
            EventManager.Global.Fire(Events.UI.ShowSummary);
        }

        /// <summary>
        /// Only Stopped, Home and Started reset; any other phase makes this a no-op. Game.Reset and
        /// Game.Load are fired only after the fade wait.
        /// </summary>
        private System.Collections.IEnumerator GameReset()
        {
            switch (GamePhase)
            {
                case GamePhase.Stopped:
                case GamePhase.Home:
                case GamePhase.Started:
                    EventManager.Global.Fire(Events.UI.FadeIn, true);

                    yield return Wait.Fade;
                    EventManager.Global.Fire(Events.Game.Reset);
                    EventManager.Global.Fire(Events.Game.Load);

                    yield return Wait.One;
                    // AdsStart restarts the ads and social steps of the startup chain, which end
                    // in LoadHome once a social reply arrives for a pending request.
                    AdsStart();

                    break;
            }
        }

        /// <summary>
        /// The score is restored through Game.Continue after Game.Clean and before the phase returns
        /// to Started and Game.Start fires.
        /// </summary>
        private System.Collections.IEnumerator GameRetry(int score)
        {
            EventManager.Global.Fire(Events.UI.FadeIn, true);

            yield return Wait.Fade;
            EventManager.Global.Fire(Events.Game.Reset);
            EventManager.Global.Fire(Events.Game.Load);

            yield return Wait.One;
            // A collection is forced between the reload and Game.Clean, as LoadHome also does
            // before its Game.Clean.
            System.GC.Collect();
            EventManager.Global.Fire(Events.Game.Clean);
            EventManager.Global.Fire(Events.Game.Continue, score);

            yield return Wait.One;
            GamePhase = GamePhase.Started;
            EventManager.Global.Fire(Events.Game.Start);
        }

        /// <summary>
        /// Reached only through SocialFinish. Game.Clean fires first; after the fade wait the phase
        /// becomes Home and Game.Home fires.
        /// </summary>
        private System.Collections.IEnumerator LoadHome()
        {
            System.GC.Collect();
            EventManager.Global.Fire(Events.Game.Clean);

            yield return Wait.Fade;
            GamePhase = GamePhase.Home;
            EventManager.Global.Fire(Events.Game.Home);
        }

        /// <summary>
        /// PlayCount is raised before the phase changes and Game.Start fires, so handlers of
        /// Game.Start already see the new count.
        /// </summary>
        private void StartGame()
        {
            LocalDataHelper.PlayCount += 1;
            GamePhase = GamePhase.Started;
            EventManager.Global.Fire(Events.Game.Start);
        }

        private System.Collections.IEnumerator TestParticles()
        {
            while (true)
            {
                yield return new WaitForSeconds(2);

                var particles = ComponentManager.Instance.GetPooledComponent<ParticleAnimator>(PoolableType.ArtifactParticles);
                particles.transform.position = new Vector3(2.5f, 0, -1);
                particles.Play(false);

                particles = ComponentManager.Instance.GetPooledComponent<ParticleAnimator>(PoolableType.ShieldDestroyParticles);
                particles.transform.position = new Vector3(2.5f, 0, -2);
                particles.Play(false);

                particles = ComponentManager.Instance.GetPooledComponent<ParticleAnimator>(PoolableType.WingDestroyParticles);
                particles.transform.position = new Vector3(2.5f, 0, -3);
                particles.Play(false);

                particles = ComponentManager.Instance.GetPooledComponent<ParticleAnimator>(PoolableType.FireBurstParticle);
                particles.transform.position = new Vector3(2.5f, 0, -4);
                particles.Play(false);

                particles = ComponentManager.Instance.GetPooledComponent<ParticleAnimator>(PoolableType.FireFizzleParticle);
                particles.transform.position = new Vector3(2.5f, 0, -5);
                particles.Play(false);

                var explosion = ComponentManager.Instance.GetPooledComponent<Explosion>(PoolableType.AOE);
                explosion.transform.position = new Vector3(2.5f, 0, -6);

                explosion = ComponentManager.Instance.GetPooledComponent<Explosion>(PoolableType.Explosion);
                explosion.transform.position = new Vector3(2.5f, 0, -7);
            }
        }

        protected override void Awake()
        {
            Instance = this;

            base.Awake();

            //set default
            TimeScale = 1f;
            SetFPS();
            // Restores the mode saved by ToggleGameMode by casting the stored int.
            GameMode = (GameMode)LocalDataHelper.GameMode;

            if (ResetTutorials)
            {
                // LevelSelectTutorial is not among the flags reset here.
                LocalDataHelper.TopScoreChallenge = 0;

                LocalDataHelper.ArtifactHint = true;
                LocalDataHelper.BagHint = true;
                LocalDataHelper.ChestHint = true;
                LocalDataHelper.FireFlyHint = true;
                LocalDataHelper.GoblinBagHint = true;
                LocalDataHelper.LethalHint = true;
                LocalDataHelper.TowerHint = true;

                LocalDataHelper.Tutorial = true;
                LocalDataHelper.LuckyDrawTutorial = true;
                LocalDataHelper.BossTutorial = true;
                LocalDataHelper.AdsTutorial = true;
                LocalDataHelper.LeaderboardTutorial = true;

                LocalDataHelper.AdventureTutorial = true;
            }
        }

        protected override void Start()
        {
            // Begins the startup chain: the Init.CharactersFinish reply leads to AdsStart,
            // Init.AdsFinish to SocialStart, and Init.SocialFinish to LoadHome.
            EventManager.Global.Fire(Events.Init.Characters);
        }

        private void SetFPS()
        {
            // Runs in Awake and again on Options.BatterySaver, so a changed setting applies at
            // once.
            Application.targetFrameRate = LocalDataHelper.BatterySaver ? Constants.Settings.BatterySaveFPS : Constants.Settings.FPS;
        }

        private void AdsStart()
        {
            EventManager.Global.Fire(Events.Init.Ads);
        }

        private void SocialStart()
        {
            // Guards against a second SocialStart while one is open. Init.SocialFinish only returns
            // home when a request was pending.
            if (!_pendingSocial)
            {
                _pendingSocial = true;
                EventManager.Global.Fire(Events.Init.Social);
            }
        }

        private void SocialFinish()
        {
            if (_pendingSocial)
            {
                _pendingSocial = false;
                StartCoroutine(LoadHome());
            }
        }

        /// <summary>
        /// Losing focus collects garbage, saves cached prefs and pauses unless frozen. Regaining
        /// focus only fires Game.Focus; it does not resume play.
        /// </summary>
        private void OnApplicationFocus(bool focusState)
        {
            if (!focusState)
            {
                System.GC.Collect();
                CachedPlayerPrefs.Flush();

                if (!_freezeGame)
                {
                    Pause(true);
                }
            }
            else
            {
                EventManager.Global.Fire(Events.Game.Focus);
            }
        }

        private void OnApplicationPause(bool paused)
        {
            // Flushes on both pause and unpause. Only a pause calls Pause, and not while frozen;
            // Pause itself still requires a running game that is playing.
            System.GC.Collect();
            CachedPlayerPrefs.Flush();

            if (paused && !_freezeGame)
            {
                Pause(true);
            }
        }

        private void OnApplicationQuit()
        {
            // Writes cached prefs before the app exits.
            CachedPlayerPrefs.Flush();
        }

        private void Pause(bool manual = false)
        {
            // Only a running game is paused: Home, Stopped and CharacterSelect are left alone, as
            // is a state that is already Paused or Resume. Game.Pause carries the manual flag as
            // its data.
            if (PauseState == PauseState.Playing && GamePhase == GamePhase.Started)
            {
                PauseState = PauseState.Paused;
                Time.timeScale = 0;

                EventManager.Global.Fire(Events.Game.Pause, manual);
            }
        }

        /// <summary>
        /// Does not restart time: timeScale stays 0 and the state stays Resume until Game.Play
        /// calls Play.
        /// </summary>
        private void Resume(bool manual = false)
        {
            // Any state other than Playing passes, so a second Resume while already in Resume
            // fires Game.Resume again.
            if (PauseState != PauseState.Playing)
            {
                PauseState = PauseState.Resume;

                EventManager.Global.Fire(Events.Game.Resume, manual);
            }
        }

        private void Play()
        {
            // Sets Playing whatever the previous state was and restarts time at the stored scale;
            // it is the only way out of Resume.
            PauseState = PauseState.Playing;
            Time.timeScale = TimeScale;
            Time.fixedDeltaTime = Constants.Settings.FixedDeltaTime*TimeScale;
        }

        //buttons
        public void OnPause()
        {
            // These button hooks use the same guards as the key toggles, with manual set to true.
            Pause(true);
        }

        public void OnResume()
        {
            Resume(true);
        }

        public void ToggleGameMode()
        {
            // Any mode other than Adventure becomes Adventure. Game.ChangeGameMode fires before the
            // mode is saved, so handlers reading LocalDataHelper.GameMode still see the old value.
            GameMode = GameMode == GameMode.Adventure ? GameMode.Challenge : GameMode.Adventure;

            EventManager.Global.Fire(Events.Game.ChangeGameMode);

            LocalDataHelper.GameMode = (int) GameMode;
        }
    }
}
