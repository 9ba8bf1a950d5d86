/*
 * Assembles the game scene through one SceneBuilder and activates it only as the last step. Each
 * manager gets its own root object, and its components are added and set up through callbacks.
 * Pooled templates are built under an inactive Prefabs object. Each template's Poolable goes into
 * one shared list, which the area methods reach through SceneParts. That list becomes
 * ComponentManager.Prefabs only after the area methods return.
 */
using System.Collections.Generic;
using Isotope.Components;
using Isotope.Components.Cameras;
using Isotope.Components.Characters;
using Isotope.Components.Managers;
using Isotope.Components.Pooling;
using Isotope.Components.Tiling;
using Isotope.Components.Touch;
using Isotope.Components.UI;
using Isotope.Components.World;
using Isotope.Data.Assets;
using Isotope.Managers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace IsotopeHost
{
    /// <summary>
    /// Scene 1: the game. The global EventManager comes first so it wakes first; then the
    /// managers, the hero, the cameras and the UI canvas. Each area adds its objects in a file of
    /// its own.
    /// </summary>
    public static partial class GameScene
    {
        public static void Build()
        {
            var scene = new SceneBuilder();

            // The global flag is set on this manager only; Player gives the hero a second
            // EventManager with the flag left untouched.
            SceneBuilder.Add<EventManager>(scene.Root("EventManager"), events => events.IsGlobal = true);
            SceneBuilder.Add<GameManager>(scene.Root("GameManager"));

            var pool = scene.Root("ComponentManager");
            var prefabs = SceneBuilder.Child(pool, "Prefabs");
            // Unity treats children of an inactive object as inactive, so the templates built
            // under it do not wake or update on their own.
            prefabs.SetActive(false);
            // Prefabs.Core and, through SceneParts.Poolables, each area method append to this same
            // list.
            var poolables = new List<Poolable>();
            Prefabs.Core(prefabs, poolables);
            // The manager exists from here on, but its Prefabs array is filled only near the end
            // of Build.
            var componentManager = SceneBuilder.Add<ComponentManager>(pool);

            SceneBuilder.Add<TileManager>(scene.Root("TileManager"), tiles => tiles.World = GameAssets.World);
            SceneBuilder.Add<WorldManager>(scene.Root("WorldManager"), world => world.WorldTheme = GameAssets.Theme);
            // The List constructor copies the element references, so this list and the two below
            // can change without touching the GameAssets arrays.
            SceneBuilder.Add<CollectableManager>(scene.Root("CollectableManager"), collectables => collectables.FireFlies = new List<FireFlyAsset>(GameAssets.FireFlies));
            SceneBuilder.Add<MonsterManager>(scene.Root("MonsterManager"));
            SceneBuilder.Add<CharacterManager>(scene.Root("CharacterManager"), characters =>
            {
                characters.CharacterAssets = new List<CharacterAsset>(GameAssets.Characters);
                characters.ConsumableAssets = new List<ConsumableAsset>(GameAssets.CoinPacks);
            });
            SceneBuilder.Add<AdsManager>(scene.Root("AdsManager"));
            SceneBuilder.Add<SocialManager>(scene.Root("SocialManager"));

            var input = scene.Root("Input");
            SceneBuilder.Add<KeyManager>(input);
            SceneBuilder.Add<TouchManager>(input);

            // The initializer runs in order, so the whole hero is built before the Chaser and
            // Canvas roots exist. Hider is left unset here.
            var parts = new SceneParts
            {
                Scene = scene,
                Prefabs = prefabs,
                Poolables = poolables,
                Player = Player(scene.Root("Player")),
                Chaser = scene.Root("Chaser"),
                Canvas = scene.UIRoot("Canvas")
            };
            // The hero must already exist, because the Chaser is given it as its target.
            Cameras(parts.Chaser, parts.Player);
            parts.Hider = Canvas(parts.Canvas);

            // These run after Hider is set and after Prefabs.Core, so each area finds a complete
            // SceneParts and a poolables list that already holds the core templates.
            AddHazards(parts);
            AddMenus(parts);
            AddCharacters(parts);

            // ToArray takes a snapshot: a template appended to poolables after this line would
            // never reach the ComponentManager, so this line stays after every area call.
            componentManager.Prefabs = poolables.ToArray();
            scene.Activate();
        }

        /// <summary>What each area's additions to the scene hang on.</summary>
        public class SceneParts
        {
            public SceneBuilder Scene;
            public GameObject Prefabs;
            public List<Poolable> Poolables;
            public GameObject Player;
            public GameObject Chaser;
            public GameObject Canvas;
            /// <summary>
            /// Null until Build stores the UIHider object that Canvas returns.
            /// </summary>
            public GameObject Hider;
        }

        /// <summary>Lethal tiles, towers, projectiles, dragons, goblins, bosses, power-ups, emoticons, kill cam.</summary>
        static partial void AddHazards(SceneParts parts);

        /// <summary>The end of a run and the menus: fader, summary, pause, options, level select, ads, recording, music.</summary>
        static partial void AddMenus(SceneParts parts);

        /// <summary>Characters and social: picker, purchases, lucky draw, leaderboard, achievements, ghosts, hints.</summary>
        static partial void AddCharacters(SceneParts parts);

        /// <summary>
        /// Fits out the given root as the hero and returns that same object. CharacterAnimator
        /// drives the skeleton that Prefabs.Character made. Shadow is pointed at the Shadow child's
        /// sprite, using half-opacity black by default, quarter-opacity black as the light shade,
        /// and scales 1 and 0.6.
        /// </summary>
        private static GameObject Player(GameObject player)
        {
            SceneBuilder.Add<EventManager>(player);
            var skeleton = Prefabs.Character<Player>(player, 0.25f);
            var shadow = SceneBuilder.Child(player, "Shadow");
            SceneBuilder.Add<SpriteRenderer>(shadow);
            SceneBuilder.Add<PlayerController>(player);
            SceneBuilder.Add<CharacterAnimator>(player, animator => animator.SkeletonAnimationObject = skeleton);
            SceneBuilder.Add<Shadow>(player, s =>
            {
                s.Sprite = shadow;
                s.DefaultShadow = new Color(0f, 0f, 0f, 0.5f);
                s.LightShadow = new Color(0f, 0f, 0f, 0.25f);
                s.DefaultScale = 1f;
                s.SmallScale = 0.6f;
            });
            return player;
        }

        /// <summary>
        /// The camera is a child of the Chaser, so it moves with the rig as the rig follows the
        /// hero within the speed and tilt limits set here.
        /// </summary>
        private static void Cameras(GameObject chaser, GameObject player)
        {
            SceneBuilder.Add<Chaser>(chaser, c =>
            {
                c.Target = player;
                c.MaxSpeed = 8f;
                c.Acceleration = 40f;
                c.MaxTiltSpeed = 4f;
                c.TiltAcceleration = 20f;
                c.MaxTiltOffset = 2f;
                c.OverTiltOffset = 4f;
            });
            var gameCamera = SceneBuilder.Child(chaser, "GameCamera");
            // The MainCamera tag lets Unity's Camera.main find it. Sitting 60 units back with a
            // 10° vertical field of view, it sees a band about 2 × 60 × tan 5° ≈ 10.5 units high.
            gameCamera.tag = "MainCamera";
            gameCamera.transform.localPosition = new Vector3(0f, 0f, -60f);
            SceneBuilder.Add<Camera>(gameCamera, camera => camera.fieldOfView = 10f);
            SceneBuilder.Add<GameCamera>(gameCamera);
        }

        private static GameObject Canvas(GameObject canvas)
        {
            // UI controls receive pointer and click events only through an EventSystem in the
            // scene.
            SceneBuilder.Add<EventSystem>(SceneBuilder.Child(canvas, "EventSystem"));
            var hider = SceneBuilder.Child(canvas, "UIHider", true);
            SceneBuilder.Add<UIHider>(hider);

            var overlay = SceneBuilder.Child(canvas, "ScoreOverlay", true);
            var score = Label(overlay, "Score", "0");
            var top = Label(overlay, "Top", "TOP");
            var topScore = Label(overlay, "TopScore", "0");
            var gold = Label(overlay, "Gold", "0©");
            // ShareScore hangs under UIHider, not under the overlay, so Look.Hidden reports it as
            // hidden while ScoreOverlay still holds it.
            var shareScore = Label(hider, "ShareScore", "0");
            SceneBuilder.Add<ScoreOverlay>(overlay, o =>
            {
                o.ScoreObject = score;
                o.TopObject = top;
                o.TopScoreObject = topScore;
                o.GoldObject = gold;
                o.ShareScoreObject = shareScore;
            });

            var artifacts = SceneBuilder.Child(canvas, "ArtifactUI", true);
            var container = SceneBuilder.Child(artifacts, "ArtifactContainer", true);
            var scaler = SceneBuilder.Child(container, "Scaler", true);
            var scale = SceneBuilder.Child(scaler, "Scale", true);
            var fronts = new List<GameObject>();
            var backs = new List<GameObject>();
            // Each pass adds a back and then its front, giving the order ArtifactBack1, Artifact1,
            // ArtifactBack2, and so on. Unity UI draws later siblings on top, so each front covers
            // its own back, and the glow added after the loop covers them all.
            for (var i = 1; i <= 3; i++)
            {
                backs.Add(Picture(scale, "ArtifactBack" + i));
                fronts.Add(Picture(scale, "Artifact" + i));
            }
            var glow = Picture(scale, "ArtifactGlow");
            var complete = SceneBuilder.Child(artifacts, "ArtifactsComplete", true);
            SceneBuilder.Add<ArtifactUI>(artifacts, a =>
            {
                a.ArtifactContainer = container;
                a.ScalerContainer = scaler;
                a.ScaleObject = scale;
                a.Artifacts = fronts;
                a.BackArtifacts = backs;
                a.GlowObject = glow;
                a.CompleteObject = complete;
                a.ExpandArtifactScale = new Vector3(1.5f, 1.5f, 1f);
                a.ExpandArtifactDuration = 0.3f;
                // Artifacts grow from 60×60 to 120×120, or to 100×100 in landscape.
                a.ArtifactStartSize = new Vector2(60f, 60f);
                a.ArtifactEndSize = new Vector2(120f, 120f);
                a.ArtifactLandscapeEndSize = new Vector2(100f, 100f);
            });
            return hider;
        }

        public static GameObject Label(GameObject parent, string name, string text)
        {
            var label = SceneBuilder.Child(parent, name, true);
            SceneBuilder.Add<Text>(label, t => t.text = text);
            return label;
        }

        /// <summary>
        /// A button that shows its own label (its name unless text is given) and calls onClick when
        /// clicked. A restyled one carries the game's TextButton, which colours the label as the
        /// button is pressed, toggled or disabled.
        /// </summary>
        private static GameObject TextButton(GameObject parent, string name, UnityEngine.Events.UnityAction onClick, string text = null, bool restyled = false)
        {
            // With no text given, the button shows its own name. The Button sits on the same
            // object as that Text.
            var button = Label(parent, name, text ?? name);
            var clicked = SceneBuilder.Add<Button>(button).onClick;
            // A null onClick adds no listener.
            if (onClick != null)
            {
                clicked.AddListener(onClick);
            }
            if (restyled)
            {
                SceneBuilder.Add<TextButton>(button, t =>
                {
                    t.TextNormalColor = Color.white;
                    t.TextDisabledColor = new Color(0.5f, 0.5f, 0.5f);
                    t.TextPressedColor = new Color(1f, 0.85f, 0f);
                    t.TextToggledColor = new Color(0.3f, 1f, 0.3f);
                    t.TextToggledPressedColor = new Color(1f, 0.85f, 0f);
                    t.TextPressedScale = 0.9f;
                });
            }
            return button;
        }

        public static GameObject Picture(GameObject parent, string name)
        {
            var picture = SceneBuilder.Child(parent, name, true);
            SceneBuilder.Add<Image>(picture);
            return picture;
        }
    }
}
