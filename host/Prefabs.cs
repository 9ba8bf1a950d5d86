/*
 * Builds the pooled prefab objects the game draws from: Core adds ten of them to the list it is
 * given, each made through Make. Make creates a named child of parent and puts an EventManager on
 * it before anything else. It then lets the caller's build delegate add the parts and stamps the
 * PoolableType on the Poolable that build added. Tile, GoldBag and Particles are recipes that Core
 * reuses, Trigger gives collectables their walk-in hit box, and Character dresses a character
 * body. The three skeleton assets are static fields, made once and shared by every prefab that
 * shows them.
 */
using System.Collections.Generic;
using Isotope.Components.Animator;
using Isotope.Components.Collectables;
using Isotope.Components.Managers;
using Isotope.Components.Pooling;
using Isotope.Components.Tiling;
using Isotope.Components.Tutorial;
using Isotope.Helpers.Enums;
using Spine.Unity;
using UnityEngine;

namespace IsotopeHost
{
    /// <summary>
    /// The pooled prefabs, kept inactive under ComponentManager/Prefabs, one per PoolableType that
    /// the game asks for. Each area adds its own in a file of its own.
    /// </summary>
    public static partial class Prefabs
    {
        public static readonly SkeletonDataAsset ArtifactArt = Art.Skeleton("ArtifactArt", null, "Artifact1", 1f, "Artifact2", 1f, "Artifact3", 1f);
        /// <summary>
        /// The clip names here are the same four that GoldBag hands to the CollectableAnimator
        /// (Spawn, Idle, Collect, Complete), so the bag and the bounty both find every clip they
        /// are told to play.
        /// </summary>
        public static readonly SkeletonDataAsset BagArt = Art.Skeleton("BagArt", null, "Spawn", 0.3f, "Idle", 1f, "Collect", 0.3f, "Complete", 0.3f);
        public static readonly SkeletonDataAsset ChestArt = Art.Skeleton("ChestArt", null, "ChestClosed", 1f, "ChestCollect", 0.3f, "ChestOpen", 0.5f);

        /// <summary>An object holding a Poolable of this type; its EventManager comes first so it wakes first.</summary>
        public static GameObject Make(GameObject parent, string name, PoolableType type, System.Action<GameObject> build)
        {
            var prefab = SceneBuilder.Child(parent, name);
            SceneBuilder.Add<EventManager>(prefab);
            build(prefab);
            // The build delegate must have added a component that GetComponent<Poolable> finds, or
            // this line throws a NullReferenceException; when several such components are present,
            // only the first one gets the type.
            prefab.GetComponent<Poolable>().Type = type;
            return prefab;
        }

        public static void Core(GameObject parent, List<Poolable> prefabs)
        {
            // Tile returns its GameObject, so its Poolable is looked up here; Particles already
            // returns the Poolable, which is why the last two adds take its result directly.
            prefabs.Add(Tile(parent).GetComponent<Poolable>());
            prefabs.Add(Make(parent, "Artifact", PoolableType.Artifact, artifact =>
            {
                // The skeleton object is made before the behaviours so that its reference can go
                // to the animator inside the setup delegate, before anything wakes.
                var skeleton = Art.SkeletonObject(artifact, ArtifactArt);
                SceneBuilder.Add<Artifact>(artifact, a =>
                {
                    a.CollectableType = CollectableType.Artifact;
                    a.HintOffset = new Vector3(0, 1f, 0);
                });
                SceneBuilder.Add<ArtifactAnimator>(artifact, a => a.SkeletonAnimationObject = skeleton);
                Trigger(artifact);
            }).GetComponent<Poolable>());
            // Bag and Bounty use the same recipe with different gold ranges: Bag gets a Gold with
            // GoldMin 10 and GoldMax 20, and Bounty gets a Bounty with 30 and 50.
            prefabs.Add(GoldBag(parent, "Bag", PoolableType.Bag, CollectableType.Bag, 10, 20).GetComponent<Poolable>());
            prefabs.Add(GoldBag(parent, "Bounty", PoolableType.Bounty, CollectableType.Bounty, 30, 50).GetComponent<Poolable>());
            prefabs.Add(Make(parent, "Chest", PoolableType.Chest, chest =>
            {
                var skeleton = Art.SkeletonObject(chest, ChestArt);
                // The timer label is a child TextMesh; the Chest reaches it only through the
                // LabelObject reference set below.
                var label = SceneBuilder.Child(chest, "ChestTimer");
                SceneBuilder.Add<TextMesh>(label);
                SceneBuilder.Add<Chest>(chest, c =>
                {
                    c.CollectableType = CollectableType.Chest;
                    c.GoldMin = 50;
                    c.GoldMax = 100;
                    c.LabelObject = label;
                    c.HintOffset = new Vector3(0, 1f, 0);
                });
                SceneBuilder.Add<ChestAnimator>(chest, c => c.SkeletonAnimationObject = skeleton);
                Trigger(chest);
            }).GetComponent<Poolable>());
            prefabs.Add(Make(parent, "GoldLabel", PoolableType.GoldLabel, gold =>
            {
                // Label and icon share the Offset child, so moving that one object moves both;
                // GoldLabel gets it together with OffsetStart one unit up and OffsetEnd two units
                // up.
                var offset = SceneBuilder.Child(gold, "Offset");
                var label = SceneBuilder.Child(offset, "GoldGained");
                SceneBuilder.Add<TextMesh>(label);
                var icon = SceneBuilder.Child(offset, "GoldIcon");
                SceneBuilder.Add<TextMesh>(icon, i => i.text = "©");
                SceneBuilder.Add<GoldLabel>(gold, g =>
                {
                    g.Offset = offset;
                    g.LabelObject = label;
                    g.IconObject = icon;
                    g.ProfitColor = new Color(1f, 0.85f, 0f);
                    // Each End colour is its start colour with alpha 0, so a blend from start to
                    // end changes only transparency: gold (1, 0.85, 0) goes to clear gold, and red
                    // goes to clear red.
                    g.ProfitColorEnd = new Color(1f, 0.85f, 0f, 0f);
                    g.LossColor = Color.red;
                    g.LossColorEnd = new Color(1f, 0f, 0f, 0f);
                    g.Duration = 1f;
                    g.FadeDuration = 0.3f;
                    g.OffsetStart = new Vector3(0, 1f, 0);
                    g.OffsetEnd = new Vector3(0, 2f, 0);
                });
            }).GetComponent<Poolable>());
            prefabs.Add(Make(parent, "GridGlow", PoolableType.GridGlow, glow =>
            {
                var mesh = SceneBuilder.Child(glow, "GlowMesh");
                SceneBuilder.Add<MeshRenderer>(mesh, renderer => renderer.sharedMaterial = new Material());
                SceneBuilder.Add<GridGlow>(glow, g => g.Meshes = new List<GameObject> { mesh });
            }).GetComponent<Poolable>());
            prefabs.Add(Make(parent, "Hint", PoolableType.Hint, hint =>
            {
                // As in GoldLabel, the text sits under an Offset child; here it is given a rise
                // from the origin to 0.2 units up over 0.5 seconds.
                var offset = SceneBuilder.Child(hint, "Offset");
                var label = SceneBuilder.Child(offset, "Hint");
                SceneBuilder.Add<TextMesh>(label);
                SceneBuilder.Add<Hint>(hint, h =>
                {
                    h.Duration = 0.5f;
                    h.LabelObject = label;
                    h.Offset = offset;
                    h.StartPosition = Vector3.zero;
                    h.EndPosition = new Vector3(0, 0.2f, 0);
                });
            }).GetComponent<Poolable>());
            prefabs.Add(Particles(parent, "ArtifactParticles", PoolableType.ArtifactParticles, 1f));
            prefabs.Add(Particles(parent, "CoinParticle", PoolableType.CoinParticle, 0.5f));
        }

        /// <summary>
        /// Every tile carries all the tile behaviours; each acts only for the asset type it is for.
        /// </summary>
        private static GameObject Tile(GameObject parent)
        {
            return Make(parent, "Tile", PoolableType.Tile, tile =>
            {
                // Both skeletons hang under the Mesh child, which is the object handed to Tile as
                // TileMesh, so moving the mesh moves background and foreground together while the
                // collider stays on the tile root.
                var mesh = SceneBuilder.Child(tile, "Mesh");
                var background = Art.SkeletonObject(mesh, null, "Background");
                var foreground = Art.SkeletonObject(mesh, null, "Foreground");
                SceneBuilder.Add<BoxCollider>(tile, box =>
                {
                    // A thin slab 0.2 high, centred 0.1 below the origin: it spans y from -0.2 to
                    // 0, so its top face lies at the tile's origin, and it covers one unit square.
                    box.size = new Vector3(1f, 0.2f, 1f);
                    box.center = new Vector3(0f, -0.1f, 0f);
                });
                SceneBuilder.Add<Tile>(tile, t => t.TileMesh = mesh);
                // Each layer has its own animator: TileAnimator drives the background skeleton,
                // and ForegroundTileAnimator drives the foreground one.
                SceneBuilder.Add<TileAnimator>(tile, t => t.SkeletonAnimationObject = background);
                SceneBuilder.Add<ForegroundTileAnimator>(tile, t => t.SkeletonAnimationObject = foreground);
                SceneBuilder.Add<House>(tile);
                SceneBuilder.Add<TV>(tile);
                SceneBuilder.Add<GiftTree>(tile);
                SceneBuilder.Add<Leaderboard>(tile);
                SceneBuilder.Add<Isotope.Components.Tiling.Achievements>(tile);
                SceneBuilder.Add<LevelSelect>(tile);
                SceneBuilder.Add<Lethal>(tile);
                SceneBuilder.Add<Tower>(tile);
            });
        }

        private static GameObject GoldBag(GameObject parent, string name, PoolableType type, CollectableType collectable, int min, int max)
        {
            return Make(parent, name, type, bag =>
            {
                var skeleton = Art.SkeletonObject(bag, BagArt);
                // Only CollectableType.Bounty gets the Bounty component; any other value, Bag in
                // Core, gets Gold.
                var gold = collectable == CollectableType.Bounty ? SceneBuilder.Add<Bounty>(bag) : SceneBuilder.Add<Gold>(bag);
                gold.CollectableType = collectable;
                gold.GoldMin = min;
                gold.GoldMax = max;
                gold.HintOffset = new Vector3(0, 1f, 0);
                SceneBuilder.Add<CollectableAnimator>(bag, a =>
                {
                    a.SkeletonAnimationObject = skeleton;
                    // Five particles are set for the collect; the four clip names below match the
                    // ones BagArt was built with.
                    a.NumParticles = 5;
                    a.SpawnAnimationName = "Spawn";
                    a.IdleAnimationName = "Idle";
                    a.CollectAnimationName = "Collect";
                    a.CompleteAnimationName = "Complete";
                });
                Trigger(bag);
            });
        }

        public static Poolable Particles(GameObject parent, string name, PoolableType type, float duration)
        {
            return Make(parent, name, type, particles =>
            {
                // The duration is set inside the setup delegate, before the object is ever
                // activated.
                var system = SceneBuilder.Add<ParticleSystem>(particles, p => p.duration = duration);
                SceneBuilder.Add<ParticleAnimator>(particles, p => p.Particles = system);
            }).GetComponent<Poolable>();
        }

        /// <summary>
        /// A character's body: its sprite with the skeleton, a kinematic body and a low hit box,
        /// then the character itself; returns the skeleton. The box is low because it leans with
        /// the isometric tilt: a full-height one reaches into the tile ahead, where a hazard or a
        /// pickup would touch a character who is not on it.
        /// </summary>
        public static GameObject Character<T>(GameObject body, float jumpDuration) where T : Isotope.Components.Characters.Character
        {
            var sprite = SceneBuilder.Child(body, "Sprite");
            var skeleton = Art.SkeletonObject(sprite, GameAssets.CharacterArt);
            // Unity reports trigger contacts only when one of the two colliders has a Rigidbody;
            // making it kinematic keeps physics from moving the body.
            SceneBuilder.Add<Rigidbody>(body, rigidbody => rigidbody.isKinematic = true);
            SceneBuilder.Add<BoxCollider>(body, box =>
            {
                // The box is 0.4 wide and deep and 0.5 high, centred 0.25 up: it spans y from 0 to
                // 0.5, so it stands on the body's origin.
                box.size = new Vector3(0.4f, 0.5f, 0.4f);
                box.center = new Vector3(0f, 0.25f, 0f);
            });
            SceneBuilder.Add<T>(body, character =>
            {
                // The character holds the sprite child, not the skeleton; the skeleton object is
                // returned instead, for the caller to use.
                character.SpriteObject = sprite;
                character.JumpDuration = jumpDuration;
            });
            return skeleton;
        }

        /// <summary>The hit area a hero walks into.</summary>
        public static BoxCollider Trigger(GameObject gameObject, float size = 0.6f)
        {
            return SceneBuilder.Add<BoxCollider>(gameObject, box =>
            {
                // As a trigger, the box reports overlaps without blocking movement.
                box.isTrigger = true;
                box.size = new Vector3(size, size, size);
                // A centre at half the size lifts the cube onto the origin: with the default 0.6,
                // it spans y from 0 to 0.6 and x and z from -0.3 to 0.3.
                box.center = new Vector3(0f, size / 2f, 0f);
            });
        }
    }
}
