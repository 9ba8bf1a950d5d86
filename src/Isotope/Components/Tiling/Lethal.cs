/*
 * Turns a tile into a periodic hazard while its asset is of the lethal type. Assigning an asset
 * restarts a coroutine that waits a random delay and then repeats a cycle. Each cycle announces an
 * interaction to the tile's other components, places a pooled damaging collidable at the tile and
 * optionally plays a particle. It then removes the collidable, waits out the rest of the
 * interaction, signals that the interaction has ended and pauses for the interval. Deactivating or
 * pooling the tile clears the active flag and releases any collidable still held.
 */
using Isotope.Components.Managers;
using Isotope.Components.Pooling;
using Isotope.Components.Projectiles;
using Isotope.Components.Tutorial;
using Isotope.Data.Assets;
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using System.Collections;
using UnityEngine;

namespace Isotope.Components.Tiling {

    public class Lethal : BaseComponent {
        // Event Handling

        private static int[] EventTypes = new int[] {
        Events.Tiles.SetTileAsset,
        Events.Tiles.Deactivate,
        Events.Tiles.Pool,
        Events.Tiles.Interact
    };

        // MonoBehavior

        public TileAsset TileAsset { get; protected set; }

        /// <summary>
        /// Built once per asset in SetTileAsset and reused every cycle, so the loop creates no new
        /// wait objects.
        /// </summary>
        protected WaitForSeconds LethalInterval;
        protected WaitForSeconds PreDuration;
        protected WaitForSeconds LethalDuration;
        protected WaitForSeconds PostDuration;

        protected Collidable Collidable;
        protected IEnumerator AttackCoroutine;

        /// <summary>
        /// Set by SetTileAsset and cleared on Deactivate or Pool. Attack checks it only at the top
        /// of each cycle, so a cycle already under way runs to its end.
        /// </summary>
        private bool _active = false;

        public override void SubscribeEvents() {
            LocalEventManager.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data) {
            switch (eventName) {
                case Events.Tiles.SetTileAsset:
                    SetTileAsset(data as TileAsset);
                    break;
                case Events.Tiles.Deactivate:
                case Events.Tiles.Pool:
                    _active = false;
                    ClearCollidable();
                    break;
            }
        }

        protected IEnumerator Attack() {
            float time = 0f;
            // A random delay in [0, Interval] staggers lethal tiles that start together, so they
            // don't strike in unison.
            float randomStartTime = Random.Range(0f, TileAsset.LethalTileAsset.Interval);
            while (time < randomStartTime) {
                time += Time.deltaTime;
                yield return null;
            }

            while (_active) {
                LocalEventManager.Fire(Events.Tiles.Interact);
                yield return PreDuration;

                // The collidable is kept in a field so that ClearCollidable can release it, either
                // when the lethal window ends or when the tile is deactivated mid-cycle.
                Collidable = ComponentManager.Instance.GetPooledComponent<Collidable>(PoolableType.Lethal);
                Collidable.Owner = this;
                Collidable.DamageType = TileAsset.LethalTileAsset.DamageType;
                Collidable.transform.position = transform.position;

                if (TileAsset.LethalTileAsset.Particle != PoolableType.None) {
                    Animator.ParticleAnimator particle = ComponentManager.Instance.GetPooledComponent<Animator.ParticleAnimator>(TileAsset.LethalTileAsset.Particle);
                    particle.transform.localScale = Vector3.one;
                    particle.transform.position = transform.position;
                    particle.Play();
                }

                yield return LethalDuration;

                ClearCollidable();

                yield return PostDuration;

                // InteractFinish lets Tile accept the next Interact and returns the animator to idle.
                LocalEventManager.Fire(Events.Tiles.InteractFinish);

                yield return LethalInterval;
            }
        }

        protected void StopAttack() {
            if (AttackCoroutine != null) {
                StopCoroutine(AttackCoroutine);
                AttackCoroutine = null;
            }
        }

        private void SetTileAsset(TileAsset tileAsset) {
            _active = true;
            ClearCollidable();
            TileAsset = tileAsset;
            // A reused tile could still be running an earlier cycle. Without this stop, two
            // cycles would run at once, or a tile that is no longer lethal would keep attacking.
            StopAttack();

            if (TileAsset.TileType == TileType.Lethal) {
                LethalInterval = new WaitForSeconds(TileAsset.LethalTileAsset.Interval);
                PreDuration = new WaitForSeconds(TileAsset.LethalTileAsset.PreDuration);
                LethalDuration = new WaitForSeconds(TileAsset.LethalTileAsset.LethalDuration);
                // PostDuration fills whatever remains of the tile's InteractDuration, so one cycle
                // from Interact to InteractFinish lasts InteractDuration. For example, 2 s minus
                // 0.5 s pre and 1 s lethal leaves 0.5 s.
                PostDuration = new WaitForSeconds(TileAsset.InteractDuration - TileAsset.LethalTileAsset.PreDuration - TileAsset.LethalTileAsset.LethalDuration);

                AttackCoroutine = Attack();
                StartCoroutine(AttackCoroutine);
                // Runs only for lethal tiles. ShowHint clears LethalHint, so the hint appears once
                // until that flag is set again.
                ShowHint();
            }
        }

        private void ShowHint() {
            if (LocalDataHelper.LethalHint) {
                LocalDataHelper.LethalHint = false;
                Hint hint = ComponentManager.Instance.GetPooledComponent<Hint>(PoolableType.Hint);
                hint.transform.localScale = Vector3.one;
                hint.transform.SetParent(transform);
                hint.transform.localPosition = 0.5f * Vector3.up;
                hint.Show("Danger!", Constants.Colors.Red);
            }
        }

        private void ClearCollidable() {
            if (Collidable != null) {
                Collidable.Deactivate();
                Collidable = null;
            }
        }
    }
}
