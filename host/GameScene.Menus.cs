/*
 * Builds the menu side of the scene, on the canvas and as root objects. AddMenus first reads the
 * ScoreOverlay that is already on the canvas and splits its objects into the HUD's score and coin
 * groups. It then builds each overlay in turn through the helpers below, and finally the managers
 * for music, mixer, analytics, orientation and screenshots. Overlays whose buttons call back into
 * them share one pattern: a local variable starts as null, the buttons capture it in their
 * handlers, and it is assigned the component once the buttons exist, so a tap reads the finished
 * component.
 */
using System.Collections.Generic;
using Isotope.Components.Managers;
using Isotope.Components.UI;
using Scripts.Isotope.Components.Managers;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace IsotopeHost
{
    /// <summary>
    /// The end of a run and the menus: the HUD's groups and buttons, pause, options, level select,
    /// the summary with its share card, the recording menu and the fader on the canvas; music,
    /// mixer, analytics, screenshots and the aspect tracker beside it. Buttons and toggles call
    /// the handlers Unity's inspector named.
    /// </summary>
    public static partial class GameScene
    {
        static partial void AddMenus(SceneParts parts)
        {
            var canvas = parts.Canvas;
            // Passing true also finds a ScoreOverlay on an inactive object. If none is on the
            // canvas yet, the Group calls below fail on a null reference.
            var scoreOverlay = canvas.GetComponentInChildren<ScoreOverlay>(true);

            var hud = SceneBuilder.Child(canvas, "GameOverlay", true);
            var buttons = SceneBuilder.Child(hud, "ButtonContainer", true);
            var pauseButton = TextButton(buttons, "Pause", () => GameManager.Instance.OnPause());
            var modeButton = TextButton(hud, "Mode", () => GameManager.Instance.ToggleGameMode());
            SceneBuilder.Add<GameOverlay>(hud, o =>
            {
                // Group moves these existing objects under a new ScoreContainer inside the score
                // overlay; it does not make copies.
                o.ScoreContainer = Group(scoreOverlay.gameObject, "ScoreContainer", scoreOverlay.ScoreObject, scoreOverlay.TopObject, scoreOverlay.TopScoreObject);
                o.CoinContainer = Group(scoreOverlay.gameObject, "CoinContainer", scoreOverlay.GoldObject);
                o.ButtonContainer = buttons;
                o.ModeButtonObject = modeButton;
            });

            var pause = SceneBuilder.Child(canvas, "PauseOverlay", true);
            var pausePanel = SceneBuilder.Child(pause, "PausePanel", true);
            var resume = TextButton(pausePanel, "Resume", () => GameManager.Instance.OnResume());
            var count = Label(pausePanel, "Count", string.Empty);
            SceneBuilder.Add<PauseOverlay>(pause, o =>
            {
                o.CountTextObject = count;
                o.PauseOverlayObject = pausePanel;
                // This is the same pause button made for the HUD above, so the pause overlay and
                // the HUD share it.
                o.PauseButtonObject = pauseButton;
                o.ResumeButtonObject = resume;
            });

            // Options needs the HUD's button container, because its Options button is added there
            // next to Pause.
            Options(canvas, buttons);
            LevelSelect(canvas);
            // The score overlay's share-score object is moved into the summary here, so it leaves
            // the score overlay's hierarchy.
            Summary(canvas, scoreOverlay.ShareScoreObject);
            Recording(canvas);
            Fader(canvas);

            var music = parts.Scene.Root("MusicManager");
            SceneBuilder.Add<MusicManager>(music, m =>
            {
                // Two separate audio sources, MusicA and MusicB, are added as children of the
                // manager's object.
                m.ActiveAudioSourceObject = SceneBuilder.Add<AudioSource>(SceneBuilder.Child(music, "MusicA")).gameObject;
                m.IdleAudioSourceObject = SceneBuilder.Add<AudioSource>(SceneBuilder.Child(music, "MusicB")).gameObject;
                m.BossMusic = GameAssets.BossMusic;
            });
            // Mixer builds a new mixer on each call, so each scene load's MixerManager gets its
            // own.
            SceneBuilder.Add<MixerManager>(parts.Scene.Root("MixerManager"), m => m.Master = new AudioMixerGroup(GameAssets.Mixer()));
            SceneBuilder.Add<AnalyticsManager>(parts.Scene.Root("AnalyticsManager"), a => a.EnableAnalytics = true);
            SceneBuilder.Add<OrientationTracker>(parts.Scene.Root("OrientationTracker"));
            SceneBuilder.Add<ScreenshotManager>(parts.Scene.Root("ScreenshotManager"), s =>
            {
                // Both lists hold the same three sizes, but the display list has the second and
                // third swapped.
                s.Resolutions = new List<Vector2> { new Vector2(1080, 1920), new Vector2(1536, 2048), new Vector2(1920, 1080) };
                s.DisplayResolutions = new List<Vector2> { new Vector2(1080, 1920), new Vector2(1920, 1080), new Vector2(1536, 2048) };
                s.UIObject = canvas;
            });
        }

        private static GameObject Toggle(GameObject parent, string name, UnityEngine.Events.UnityAction onChange)
        {
            var toggle = Label(parent, name, name);
            // The toggle's new on/off value is dropped: the handler is called with no argument
            // each time the value changes.
            SceneBuilder.Add<Toggle>(toggle).onValueChanged.AddListener(on => onChange());
            return toggle;
        }

        /// <summary>A new group under parent holding the given objects.</summary>
        private static GameObject Group(GameObject parent, string name, params GameObject[] members)
        {
            var group = SceneBuilder.Child(parent, name, true);
            foreach (var member in members)
            {
                // worldPositionStays is false, so each member keeps its local position, rotation
                // and scale under the new group.
                member.transform.SetParent(group.transform, false);
            }
            return group;
        }

        private static void Options(GameObject canvas, GameObject buttons)
        {
            var options = SceneBuilder.Child(canvas, "OptionsOverlay", true);
            var panel = SceneBuilder.Child(options, "OptionsPanel", true);
            OptionsOverlay overlay = null;
            // This button goes into the HUD's button container, not into the options panel.
            var optionsButton = TextButton(buttons, "Options", () => overlay.OnOptions());
            var record = Toggle(panel, "Record", () => overlay.OnRecordToggle());
            var sound = Toggle(panel, "Sound", () => overlay.OnSoundToggle());
            var music = Toggle(panel, "Music", () => overlay.OnMusicToggle());
            var battery = Toggle(panel, "Battery", () => overlay.OnBatteryToggle());
            var reminders = Toggle(panel, "Reminders", () => overlay.OnReminderToggle());
            var save = TextButton(panel, "Save", () => overlay.OnSave());
            overlay = SceneBuilder.Add<OptionsOverlay>(options, o =>
            {
                o.OptionsOverlayObject = panel;
                o.OptionsButtonObject = optionsButton;
                o.SaveButtonObject = save;
                o.RecordToggleObject = record;
                o.SoundToggleObject = sound;
                o.MusicToggleObject = music;
                o.BatteryToggleObject = battery;
                o.RemindersToggleObject = reminders;
            });
        }

        private static void LevelSelect(GameObject canvas)
        {
            var levelSelect = SceneBuilder.Child(canvas, "LevelSelectOverlay", true);
            var panel = SceneBuilder.Child(levelSelect, "LevelSelectPanel", true);
            LevelSelectOverlay overlay = null;
            var levels = new List<GameObject>();
            for (var i = 0; i < 3; i++)
            {
                // A for loop's i is one variable shared by every iteration, so without this copy
                // every lambda would see 3. The copy keeps 0, 1 and 2.
                var index = i;
                // Buttons Level1 to Level3 are stacked at y = 120 − 80i, giving 120, 40 and −40.
                var level = TextButton(panel, "Level" + (i + 1), () => overlay.OnSelectLevel(index));
                ((RectTransform)level.transform).anchoredPosition = new Vector2(0f, 120f - 80f * i);
                levels.Add(level);
            }
            var cancel = TextButton(panel, "Cancel", () => overlay.OnCancel());
            overlay = SceneBuilder.Add<LevelSelectOverlay>(levelSelect, o =>
            {
                o.ContainerObject = panel;
                o.ButtonObjects = levels;
                o.CancelButtonObject = cancel;
            });
        }

        /// <summary>The end-of-run summary with its share card: the death photo, sharing it or the run's video.</summary>
        private static void Summary(GameObject canvas, GameObject score)
        {
            var share = SceneBuilder.Child(canvas, "ShareOverlay", true);
            var container = SceneBuilder.Child(share, "Summary", true);
            var photoGroup = SceneBuilder.Child(container, "PhotoGroup", true);
            var photo = SceneBuilder.Child(photoGroup, "Photo", true);
            var image = SceneBuilder.Child(photo, "DeathShot", true);
            SceneBuilder.Add<RawImage>(image);
            var topScore = Label(photoGroup, "NewTopScore", "New Top Score!");
            // It starts hidden, and both ShareOverlay and ShareUI are given this one label.
            topScore.SetActive(false);
            ShareOverlay overlay = null;
            var shareButton = TextButton(photoGroup, "Share", () => overlay.Share());
            // RecordingManager is looked up only when tapped; it is built by Recording, which runs
            // after this method.
            var replay = TextButton(photoGroup, "Replay", () => RecordingManager.Instance.OnShare(), "Share video");
            var buttonGroup = SceneBuilder.Child(container, "SummaryButtons", true);
            var gameOver = Label(buttonGroup, "GameOver", "Game Over");
            // The score is reparented with its local transform kept and becomes the last child so
            // far, between the Game Over label and the Continue button.
            score.transform.SetParent(buttonGroup.transform, false);
            var continueButton = TextButton(buttonGroup, "Continue", () => overlay.Continue());
            var retry = TextButton(buttonGroup, "Retry", () => overlay.Retry());
            var retryAd = TextButton(buttonGroup, "RetryAd", () => overlay.RetryAd(), "Watch an ad to retry");
            var rate = TextButton(buttonGroup, "Rate", () => overlay.Rate());
            overlay = SceneBuilder.Add<ShareOverlay>(share, o =>
            {
                o.ContainerObject = container;
                o.ButtonGroupObject = buttonGroup;
                o.PhotoGroupObject = photoGroup;
                o.ImageObject = image;
                o.ScoreObject = score;
                o.PhotoObject = photo;
                o.ShareObject = shareButton;
                o.ContinueObject = continueButton;
                o.RetryObject = retry;
                o.RetryAdObject = retryAd;
                o.ReplayObject = replay;
                o.RateObject = rate;
                o.GameOverObject = gameOver;
                o.TopScoreObject = topScore;
                o.ShouldShowSummary = true;
            });
            // ShareUI sits on the container, which is a child of the object holding ShareOverlay.
            SceneBuilder.Add<ShareUI>(container, s => s.TopScore = topScore);
        }

        /// <summary>The video menu: the videos feed and the face cam.</summary>
        private static void Recording(GameObject canvas)
        {
            var recording = SceneBuilder.Child(canvas, "RecordingMenu", true);
            RecordingManager manager = null;
            // Unlike the summary's Replay button, these reach the manager through the captured
            // variable, not through Instance.
            var videos = TextButton(recording, "Videos", () => manager.OnVideos(), restyled: true);
            var faceCam = TextButton(recording, "FaceCam", () => manager.OnFaceCam(), "Face Cam", restyled: true);
            manager = SceneBuilder.Add<RecordingManager>(recording, r =>
            {
                r.OverlayObject = recording;
                r.VideosObject = videos;
                r.FaceCamObject = faceCam;
                r.BaseOffset = 20f;
                r.Offset = 100f;
            });
        }

        /// <summary>The cover over everything, drawn last, with the logo and the load's last progress.</summary>
        private static void Fader(GameObject canvas)
        {
            // The fader is made last among this method's canvas children, and the UI draws later
            // siblings over earlier ones.
            var fader = SceneBuilder.Child(canvas, "Fader", true);
            var cover = Picture(fader, "Cover");
            // The cover and the logo are siblings, so the logo is drawn over the cover; it is
            // sized to 400 by 200 just below.
            var logo = Picture(fader, "Logo");
            ((RectTransform)logo.transform).sizeDelta = new Vector2(400f, 200f);
            var progress = SceneBuilder.Child(fader, "LoadProgress", true);
            var text = Label(progress, "Progress", string.Empty);
            // The progress text and bar both sit under the LoadProgress object, which the Fader
            // holds as ProgressObject.
            var bar = Picture(progress, "ProgressBar");
            SceneBuilder.Add<Fader>(fader, f =>
            {
                f.FadeObject = cover;
                f.LogoObject = logo;
                f.ProgressObject = progress;
                f.ProgressTextObject = text;
                f.ProgressBarObject = bar;
                f.LogoHideDuration = 0.5f;
            });
        }
    }
}
