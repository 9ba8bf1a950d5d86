/*
 * Builds the hazard templates and appends each one's Poolable to the shared list. Most are made
 * through Make with a setup callback. HitArea adds a trigger box, ProjectileLook wires a
 * projectile's animator to three particle types, and Explosion pairs a timed Explosion with a hit
 * area. The final loop gives a template to every particle type the two projectiles name. Fissure
 * is registered alongside the FissureArray that refers to it.
 */
using System.Collections.Generic;
using Isotope.Components.Characters;
using Isotope.Components.Collectables;
using Isotope.Components.Emoticons;
using Isotope.Components.Pooling;
using Isotope.Components.PowerUps;
using Isotope.Components.Projectiles;
using Isotope.Helpers.Enums;
using Spine.Unity;
using UnityEngine;

namespace IsotopeHost
{
    /// <summary>
    /// The hazards' pooled prefabs: hit areas, projectiles, explosions, enemies, fireflies and
    /// power-ups, emoticons, and the particles all of them ask for.
    /// </summary>
    public static partial class Prefabs
    {
        /// <summary>
        /// Static field initializers run once, so this art is built once and shared by the Fireball
        /// and the FrostBall.
        /// </summary>
        public static readonly SkeletonDataAsset ProjectileArt = Art.Skeleton("ProjectileArt", null, "Fly", 0.5f);
        /// <summary>
        /// Its names include "BaseOut", the animation that Look treats as a bubble leaving and so
        /// leaves out of its report.
        /// </summary>
        public static readonly SkeletonDataAsset EmoticonArt = Art.Skeleton("EmoticonArt", null,
            "Confused", 0.8f, "Cry", 0.8f, "Evil", 0.8f, "Pain", 0.8f, "Money", 0.8f, "Sweat", 0.8f,
            "Flex", 0.8f, "Peace", 0.8f, "BaseOut", 0.2f, "Default", 0.1f);

        public static void Hazards(GameObject parent, List<Poolable> prefabs)
        {
            // The hit area of a lethal tile's deadly moment and of a boss's landing, one tile big.
            prefabs.Add(Make(parent, "LethalArea", PoolableType.Lethal, area =>
            {
                SceneBuilder.Add<Collidable>(area);
                // With the default lift of 0.5, the box is centred at half its 1-unit height, so
                // it spans from the ground up to 1.
                HitArea(area, new Vector3(0.8f, 1f, 0.8f));
            }).GetComponent<Poolable>());

            prefabs.Add(Make(parent, "Fireball", PoolableType.Projectile, ball =>
            {
                var skeleton = Art.SkeletonObject(ball, ProjectileArt);
                SceneBuilder.Add<Rigidbody>(ball, body => body.useGravity = false);
                SceneBuilder.Add<Projectile>(ball, p =>
                {
                    p.DamageType = DamageType.Fire;
                    p.Speed = 4f;
                    p.SpeedPerLevel = 0.1f;
                    p.MaxSpeed = 6f;
                    p.Lifetime = 2.5f;
                    p.LifetimePerLevel = 0.05f;
                    p.SetLifetime = 2.5f;
                });
                // A lift of 0 centres the 0.3 box on the flying ball itself.
                HitArea(ball, new Vector3(0.3f, 0.3f, 0.3f), 0f);
                ProjectileLook(ball, skeleton, PoolableType.FireParticle, PoolableType.FireBurstParticle, PoolableType.FireFizzleParticle);
            }).GetComponent<Poolable>());

            prefabs.Add(Make(parent, "FrostBall", PoolableType.FrostBall, ball =>
            {
                var skeleton = Art.SkeletonObject(ball, ProjectileArt);
                // Kinematic, so Unity's physics applies no forces or gravity to this body; any
                // motion it has is set by script.
                SceneBuilder.Add<Rigidbody>(ball, body =>
                {
                    body.useGravity = false;
                    body.isKinematic = true;
                });
                SceneBuilder.Add<Grenade>(ball, g =>
                {
                    g.DamageType = DamageType.Frost;
                    g.GroundSpeed = 3f;
                    g.GroundSpeedPerLevel = 0.1f;
                    g.MaxGroundSpeed = 5f;
                    // Only the y component of the shared grenade gravity constant is used, as one
                    // float.
                    g.Gravity = Isotope.Helpers.Constants.Projectiles.GrenadeGravity.y;
                    g.GravityPerLevel = -0.5f;
                    g.MaxGravity = -35f;
                    g.MinFlightTime = 0.8f;
                    g.MinFlightTimePerLevel = -0.02f;
                    g.MaxFlightTime = 1.5f;
                    g.MaxLifetime = 3f;
                });
                HitArea(ball, new Vector3(0.3f, 0.3f, 0.3f), 0f);
                ProjectileLook(ball, skeleton, PoolableType.FrostTrailParticles, PoolableType.FrostImpactParticles, PoolableType.FrostFizzleParticles);
            }).GetComponent<Poolable>());

            // A goblin's thrown bag covers the tiles around it; a boss's AOE reaches the corners
            // of its attack range; a swipe sweeps three tiles across the way the boss faces.
            prefabs.Add(Explosion(parent, "Explosion", PoolableType.Explosion, new Vector3(2.4f, 1f, 2.4f)));
            prefabs.Add(Explosion(parent, "AOE", PoolableType.AOE, new Vector3(3f, 1f, 3f)));
            prefabs.Add(Explosion(parent, "Swipe", PoolableType.Swipe, new Vector3(2.6f, 1f, 0.8f)));
            // Fissure has the same 0.8 by 0.8 footprint as LethalArea. It is its own pooled type
            // because FissureArray refers to PoolableType.Fissure.
            prefabs.Add(Explosion(parent, "Fissure", PoolableType.Fissure, new Vector3(0.8f, 1f, 0.8f)));
            prefabs.Add(Make(parent, "FissureArray", PoolableType.FissureArray, array =>
            {
                SceneBuilder.Add<FissureArray>(array, f =>
                {
                    f.Interval = 0.15f;
                    f.FissureType = PoolableType.Fissure;
                });
            }).GetComponent<Poolable>());

            prefabs.Add(Make(parent, "Dragon", PoolableType.Dragon, dragon =>
            {
                var skeleton = Art.SkeletonObject(dragon, GameAssets.DragonArt);
                SceneBuilder.Add<Dragon>(dragon);
                SceneBuilder.Add<DragonAnimator>(dragon, a => a.SkeletonAnimationObject = skeleton);
            }).GetComponent<Poolable>());

            prefabs.Add(Make(parent, "Goblin", PoolableType.Goblin, goblin =>
            {
                var skeleton = Character<Goblin>(goblin, 0.5f);
                SceneBuilder.Add<GoblinController>(goblin, g =>
                {
                    g.MaxJumpDuration = 0.5f;
                    g.MinJumpDuration = 0.2f;
                    g.JumpDurationPerLevel = 0.02f;
                    g.MaxJumpDelay = 1f;
                    g.MinJumpDelay = 0.3f;
                    g.JumpDelayPerLevel = 0.05f;
                });
                SceneBuilder.Add<CharacterAnimator>(goblin, a => a.SkeletonAnimationObject = skeleton);
            }).GetComponent<Poolable>());
            prefabs.Add(GoldBag(parent, "GoblinBag", PoolableType.GoblinBag, CollectableType.GoblinBag, 20, 40).GetComponent<Poolable>());

            prefabs.Add(Make(parent, "Boss", PoolableType.Boss, boss =>
            {
                var skeleton = Character<Boss>(boss, 0.4f);
                SceneBuilder.Add<BossController>(boss);
                SceneBuilder.Add<CharacterAnimator>(boss, a => a.SkeletonAnimationObject = skeleton);
            }).GetComponent<Poolable>());

            prefabs.Add(Make(parent, "FireFly", PoolableType.FireFly, firefly =>
            {
                // The skeleton object is made with null art here, unlike the others.
                var skeleton = Art.SkeletonObject(firefly, null);
                SceneBuilder.Add<Rigidbody>(firefly, body => body.useGravity = false);
                SceneBuilder.Add<FireFly>(firefly, f =>
                {
                    f.CollectableType = CollectableType.FireFly;
                    f.Offset = new Vector3(0f, 0.5f, 0f);
                    f.HintOffset = new Vector3(0f, 0.6f, 0f);
                    f.Speed = 0.4f;
                    f.DirectionDuration = 2f;
                });
                SceneBuilder.Add<FireFlyAnimator>(firefly, a => a.SkeletonAnimationObject = skeleton);
                // The trigger's centre is reset to the origin, so the catch area sits on the
                // firefly's own position whatever centre Trigger gave it.
                Trigger(firefly, 0.8f).center = Vector3.zero;
            }).GetComponent<Poolable>());
            prefabs.Add(Make(parent, "PowerUp", PoolableType.PowerUp, powerUp => SceneBuilder.Add<PowerUp>(powerUp)).GetComponent<Poolable>());

            prefabs.Add(Make(parent, "Emoticon", PoolableType.Emoticon, emoticon =>
            {
                var skeleton = Art.SkeletonObject(emoticon, EmoticonArt);
                SceneBuilder.Add<Emoticon>(emoticon);
                SceneBuilder.Add<EmoticonAnimator>(emoticon, a => a.SkeletonAnimationObject = skeleton);
            }).GetComponent<Poolable>());

            // Kept on a frozen character until it is back in play; the particles play out alone.
            prefabs.Add(Make(parent, "Freeze", PoolableType.Freeze, freeze => SceneBuilder.Add<Poolable>(freeze)).GetComponent<Poolable>());
            // Each type becomes one template named by its enum's ToString, all with the same 0.5f.
            // The six particle types named in the ProjectileLook calls are all among them.
            foreach (var type in new[]
            {
                PoolableType.DustParticles, PoolableType.FireParticle, PoolableType.FireBurstParticle, PoolableType.FireFizzleParticle,
                PoolableType.FrostTrailParticles, PoolableType.FrostImpactParticles, PoolableType.FrostFizzleParticles,
                PoolableType.WingParticles, PoolableType.WingDestroyParticles, PoolableType.ShieldParticles,
                PoolableType.ShieldDestroyParticles, PoolableType.TimeParticles, PoolableType.TimeDestroyParticles
            })
            {
                prefabs.Add(Particles(parent, type.ToString(), type, 0.5f));
            }
        }

        /// <summary>A trigger box standing on the ground (or centred, for a flying one).</summary>
        private static void HitArea(GameObject gameObject, Vector3 size, float lift = 0.5f)
        {
            SceneBuilder.Add<BoxCollider>(gameObject, box =>
            {
                box.isTrigger = true;
                box.size = size;
                box.center = new Vector3(0f, lift * size.y, 0f);
            });
        }

        /// <summary>
        /// Every projectile gets the same 0.3-second fizzle, with its three particle types passed
        /// through unchanged.
        /// </summary>
        private static void ProjectileLook(GameObject projectile, GameObject skeleton, PoolableType launch, PoolableType destroy, PoolableType fizzle)
        {
            SceneBuilder.Add<ProjectileAnimator>(projectile, a =>
            {
                a.SkeletonAnimationObject = skeleton;
                a.LaunchParticleType = launch;
                a.DestroyParticleType = destroy;
                a.FizzleParticleType = fizzle;
                a.FizzleDuration = 0.3f;
            });
        }

        private static Poolable Explosion(GameObject parent, string name, PoolableType type, Vector3 size)
        {
            return Make(parent, name, type, explosion =>
            {
                // All four explosion kinds share the 0.4-second Duration and differ only in name,
                // type and hit-area size. Each stands on the ground through HitArea's default
                // lift.
                SceneBuilder.Add<Explosion>(explosion, e => e.Duration = 0.4f);
                HitArea(explosion, size);
            }).GetComponent<Poolable>();
        }
    }
}
