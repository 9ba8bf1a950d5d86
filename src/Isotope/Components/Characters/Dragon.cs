/*
 * A pooled dragon that flies in, attacks once and flies away. Spawn passes the asset to the local
 * animator through SetDragonData and restarts DoSpawn, which uses the transform's position at that
 * moment as its anchor, so callers must place the dragon before calling Spawn. DoSpawn runs four
 * timed phases: an eased fly-in, a wait until CastPoint, a projectile launch followed by the rest
 * of AttackDuration, and an eased fly-out, after which the dragon deactivates itself.
 */
using System.Collections;

using UnityEngine;
using Isotope.Components.Pooling;
using Isotope.Components.Projectiles;
using Isotope.Data.Assets;
using Isotope.Helpers;

namespace Isotope.Components.Characters
{
    public class Dragon : Poolable
    {
        protected DragonAsset DragonAsset;
        protected Coroutine SpawnCoroutine;

        public void Spawn(DragonAsset dragonAsset)
        {
            DragonAsset = dragonAsset;

            LocalEventManager.Fire(Events.Dragon.SetDragonData, dragonAsset);

            // Stopping any earlier run lets a reused dragon restart without two coroutines moving
            // it at once.
            StopSpawn();
            SpawnCoroutine = StartCoroutine(DoSpawn());
        }

        protected IEnumerator DoSpawn()
        {            
            // Fly in
            var time = 0f;

            // For example, a dragon anchored at (3, 0, 4) with FlyInOffset (0, 5, -5) starts at
            // (3, 5, -1) and lands at (3, 0.5, 4). The landing height is always 0.5, whatever the
            // anchor's y.
            var position = transform.position;
            var startPosition = DragonAsset.FlyInOffset + position;
            var landPosition = new Vector3(position.x, 0.5f, position.z);
            var endPosition = DragonAsset.FlyOutOffset + position;

            transform.position = startPosition;

            while (time < DragonAsset.FlyInDuration)
            {
                time += Time.deltaTime;
                transform.position = MathfExtensions.EaseOut(startPosition, landPosition, time / DragonAsset.FlyInDuration);
                yield return null;
            }
            
            // Start attack animation
            LocalEventManager.Fire(Events.Dragon.Attack);

            // Still animation
            time = 0f;

            // Attack fires first and the launch waits CastPoint seconds after it, which keeps the
            // attack animation and the projectile in step.
            while (time < DragonAsset.CastPoint)
            {
                time += Time.deltaTime;
                yield return null;
            }

            // Start attack FX
            LocalEventManager.Fire(Events.Dragon.CastPoint);

            // Fire projectile
            var projectile = ComponentManager.Instance.GetPooledComponent<Projectile>(DragonAsset.ProjectileType);
            // Owner is set to this dragon before launch, and Launch receives the asset's
            // ProjectileDirection. The projectile is then moved to the dragon's landed position.
            projectile.Owner = this;
            projectile.LocalEventManager.Fire(Events.Projectile.Launch, DragonAsset.ProjectileDirection);
            projectile.transform.position = transform.position;
            
            // Still anim before leaving
            time = 0f;

            // The remaining wait is AttackDuration minus CastPoint, so the time from Attack to
            // fly-out is AttackDuration in total. For example, 1.5 and 0.5 give 0.5 s before the
            // launch and 1 s after it.
            while (time < (DragonAsset.AttackDuration - DragonAsset.CastPoint))
            {
                time += Time.deltaTime;
                yield return null;
            }

            // Fly out
            time = 0f;

            while (time < DragonAsset.FlyOutDuration)
            {
                time += Time.deltaTime;
                // The fly-out starts from landPosition, the spot the fly-in ended at.
                transform.position = MathfExtensions.EaseIn(landPosition, endPosition, time / DragonAsset.FlyOutDuration);
                yield return null;
            }

            Deactivate();
        }

        protected void StopSpawn()
        {
            if (SpawnCoroutine != null)
            {
                StopCoroutine(SpawnCoroutine);
                SpawnCoroutine = null;
            }
        }
    }
}
