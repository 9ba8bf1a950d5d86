/*
 * Drives a single pooled tile through its asset, its rise into place, its reaction to
 * interactions, and its fall and return to the pool. Sibling components talk to it through the
 * local event manager. SetTileAsset picks a sprite variation and passes it on, and Interact may
 * start a shake that ends in a global and a local Deactivate. InteractFinish, fired by other tile
 * components, lets it accept the next interaction. Deactivation drops the tile, then fires Pool so
 * sibling components release their resources before the base class pools it.
 */
using Isotope.Components.Characters;
using Isotope.Components.Managers;
using Isotope.Components.Pooling;
using Isotope.Components.World;
using Isotope.Data.Assets;
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using System.Collections;
using UnityEngine;

namespace Isotope.Components.Tiling
{

    public class Tile : Poolable
    {
        // Event Handling

        private static int[] EventTypes = new int[] {
        Events.Tiles.SetTileAsset,
        Events.Tiles.Activate,
        Events.Tiles.Deactivate,
        Events.Tiles.Interact,
        Events.Tiles.InteractFinish
    };

        // MonoBehavior

        public GameObject TileMesh;
        public TileAsset TileAsset;

        protected IEnumerator ShakeCoroutine;

        private bool _interacting = false;
        private bool _unstable = false;

        private float _unstableTime = 0f;
        private Vector3 _meshPosition;

        public bool IsStable
        {
            get
            {
                // Stays true until the shake enters its final fast phase. With an UnstableDuration
                // of 4 and a threshold of 1, the tile still counts as stable for the first 3 s of
                // its shake.
                return !_unstable || Time.time - _unstableTime < TileAsset.UnstableDuration - Constants.Tiles.FastShakeThreshold;
            }
        }

        public float StabilityFactor
        {
            get
            {
                switch (TileAsset.TileType)
                {
                    case TileType.Basic:
                    case TileType.Falling:
                        if (_unstable)
                        {
                            // While the tile shakes, the factor rises as time runs out; for
                            // example, 2 s left gives UnstableStableFactor / 2. Once the fast
                            // phase starts, the tile is scored as invalid.
                            float timeLeft = TileAsset.UnstableDuration - (Time.time - _unstableTime);
                            return timeLeft > Constants.Tiles.FastShakeThreshold ? Constants.Tiles.UnstableStableFactor / timeLeft : Constants.Tiles.InvalidTileStabilityFactor;
                        }
                        // An idle tile with a 4 s unstable duration scores 0.125; one that never
                        // falls (zero duration) scores 0.
                        return TileAsset.UnstableDuration > 0f ? Constants.Tiles.StableFactor / TileAsset.UnstableDuration : 0f;
                    case TileType.Lethal:
                        return Constants.Tiles.StableDangerousTileStabilityFactor;
                    default:
                        return Constants.Tiles.InvalidTileStabilityFactor;
                }
            }
        }

        public override void SubscribeEvents()
        {
            LocalEventManager.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.Tiles.Activate:
                    StartCoroutine(ActivateTile());
                    break;
                case Events.Tiles.Deactivate:
                    StartCoroutine(DeactivateTile());
                    break;
                case Events.Tiles.Interact:
                    StartCoroutine(Interact(data as Player));
                    break;
                case Events.Tiles.InteractFinish:
                    _interacting = false;
                    break;
                case Events.Tiles.SetTileAsset:
                    SetTileAsset(data as TileAsset);
                    break;
            }
        }

        private void SetTileAsset(TileAsset tileAsset)
        {
            TileAsset = tileAsset;
            // The sprite variation index comes from UniqueRandom over the variation count.
            // TileAnimator builds its skeleton from the chosen sprite asset.
            LocalEventManager.Fire(Events.Tiles.SetTileSpriteAsset, TileAsset.SpriteVariations[RandomExtensions.UniqueRandom(TileAsset.SpriteVariations.Count)]);
        }

        private IEnumerator Interact(Player player)
        {
            // Later Interact events are ignored until InteractFinish or ActivateTile clears the flag.
            if (!_interacting)
            {
                _interacting = true;

                switch (TileAsset.TileType)
                {
                    case TileType.Basic:
                    case TileType.Falling:
                        // Only basic or falling tiles with a positive UnstableDuration shake, and
                        // not while the local player is flying. Because the shake is awaited,
                        // InteractStart for these tiles fires only after the tile has started to
                        // fall.
                        if (TileAsset.UnstableDuration > 0f && !Player.Local.IsFlying)
                        {
                            CancelShake();
                            ShakeCoroutine = Shake(TileAsset.UnstableDuration);
                            yield return StartCoroutine(ShakeCoroutine);
                            // The global event carries this tile to outside listeners. The local
                            // one starts DeactivateTile here and makes Lethal clear its
                            // collidable.
                            EventManager.Global.Fire(Events.Tiles.Deactivate, this);
                            LocalEventManager.Fire(Events.Tiles.Deactivate);
                        }
                        break;
                }

                // When the animation is delayed, the interact animation is left to another sender
                // of Tiles.InteractStart.
                if (!TileAsset.DelayInteractAnimation)
                {
                    LocalEventManager.Fire(Events.Tiles.InteractStart);
                }
            }
        }

        private void CancelShake()
        {
            if (ShakeCoroutine != null)
            {
                StopCoroutine(ShakeCoroutine);
                ShakeCoroutine = null;
                // The mesh goes back to where the shake found it.
                TileMesh.transform.localPosition = _meshPosition;
            }
        }

        private IEnumerator Shake(float duration)
        {
            _unstable = true;
            _unstableTime = Time.time;

            // World position drives the oscillation. The local position is saved so CancelShake
            // can restore it if the coroutine is stopped before its final reset.
            Vector3 position = TileMesh.transform.position;
            _meshPosition = TileMesh.transform.localPosition;

            float current = position.x;
            float min = position.x - 0.05f;
            float max = position.x + 0.05f;
            float velocity = Constants.Tiles.SlowShakeVelocity;
            float direction = 1f;
            float deltaTime = 0;

            while (deltaTime < duration)
            {
                deltaTime += Time.deltaTime;

                // In the last FastShakeThreshold seconds the shake speeds up, which is the same
                // window in which IsStable turns false.
                if ((duration - deltaTime) < Constants.Tiles.FastShakeThreshold)
                {
                    velocity = Constants.Tiles.FastShakeVelocity;
                }

                current += direction * velocity * Time.deltaTime;

                // Hitting either bound clamps the offset and reverses direction, so the mesh
                // swings within 0.05 units on either side of its start.
                if (current > max)
                {
                    current = max;
                    direction *= -1f;
                }
                else if (current < min)
                {
                    current = min;
                    direction *= -1f;
                }

                TileMesh.transform.position = position.X(current);

                yield return null;
            }

            TileMesh.transform.position = position;
        }

        private IEnumerator ActivateTile()
        {
            // Clearing both flags lets a reused tile accept interactions and report itself as
            // stable again.
            _interacting = false;
            _unstable = false;

            // A positive TimeScale stretches the rise; otherwise the factor is 1. For example,
            // ActivateDuration 0.5 with TimeScale 2 gives 1 s.
            float activateDuration = Constants.Tiles.ActivateDuration * (GameManager.Instance.TimeScale > 0f ? GameManager.Instance.TimeScale : 1f);

            yield return StartCoroutine(AnimateTile(transform.position.Y(5f), transform.position.Y(0f), activateDuration));

            LocalEventManager.Fire(Events.Tiles.ActivateFinish);
        }

        private IEnumerator DeactivateTile()
        {
            CancelShake();

            // Cancelling first stops the shake from moving the mesh while the tile drops 10 units
            // over DeactivateDuration.
            yield return StartCoroutine(AnimateTile(transform.position, transform.position + 10f * Vector3.down, Constants.Tiles.DeactivateDuration));
            Deactivate();
        }

        public override void Deactivate()
        {
            // The Pooled check makes repeated calls do nothing. Pool is fired before
            // base.Deactivate so Lethal and TileAnimator release their collidable and skeleton
            // first.
            if (!Pooled)
            {
                CancelShake();
                LocalEventManager.Fire(Events.Tiles.Pool);
                base.Deactivate();
            }
        }

        private IEnumerator AnimateTile(Vector3 start, Vector3 end, float duration)
        {
            Vector3 current = start;
            float deltaTime = 0;

            // The loop ends because Mathf.Lerp clamps its fraction to 1, so once the elapsed time
            // reaches the duration, current equals end exactly.
            while (current != end) {
                deltaTime += Time.deltaTime;
                current = new Vector3(Mathf.Lerp(start.x, end.x, deltaTime / duration),
                                        Mathf.Lerp(start.y, end.y, deltaTime / duration),
                                        Mathf.Lerp(start.z, end.z, deltaTime / duration));
                transform.position = current;
                yield return null;
            }
        }
    }
}
