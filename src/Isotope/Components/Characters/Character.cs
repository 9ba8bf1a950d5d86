/*
 * Handles grid-based movement, death and power-up state for a character, wired through a
 * per-object LocalEventManager and the global EventManager. Jump and Spawn are coroutines that
 * move the root between grid cells and fire events that the animator and other listeners follow.
 * Landing checks the tile below, and a missing tile fires Player.Fall, which this class receives
 * back to run its own fall. Fall, Crush and Death each act only while IsAlive. Each one clears
 * IsAlive, stops any registered attack through OnDefeat and calls the OnDeath hook that subclasses
 * extend.
 */
using System.Collections;
using UnityEngine;
using Isotope.Components.Managers;
using Isotope.Components.PowerUps;
using Isotope.Components.Projectiles;
using Isotope.Components.Tiling;
using Isotope.Helpers;
using Isotope.Helpers.Enums;

namespace Isotope.Components.Characters
{
    public class Character : BaseComponent
    {
        private static int[] EventTypes = new int[]
        {
            Events.Player.Fall,
            Events.Player.PlayerCollide,
            Events.Player.PowerUp
        };

        private static int[] GlobalEventTypes = new int[]
        {
            Events.Tiles.Deactivate,
            Events.PowerUps.Destroy
        };

        public IEnumerator AttackCoroutine { get; protected set; }
        public GameObject SpriteObject;

        public float JumpDuration;

        public bool IsJumping { get; protected set; }
        public bool IsAlive { get; protected set; }
        public bool IsFlying
        {
            get
            {
                return PowerUp != null && PowerUp.Flying;
            }
        }
        public Vector3 Face { get; protected set; }
        protected Rigidbody Rigidbody;
        protected PowerUp PowerUp;

        protected override void Awake()
        {
            // A zero inspector value counts as unset, and 0.25 s is used instead.
            if (JumpDuration == 0)
            {
                JumpDuration = 0.25f;
            }

            // Rigidbody is fetched before ResetCharacter because that method writes isKinematic.
            Rigidbody = GetComponent<Rigidbody>();

            ResetCharacter();

            base.Awake();
        }

        public override void SubscribeEvents()
        {
            LocalEventManager.Subscribe(this, EventTypes);
            EventManager.Global.Subscribe(this, GlobalEventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            base.OnEvent(eventName, data);

            switch (eventName)
            {
                case Events.Player.Fall:
                    Fall();
                    break;
                case Events.Player.PlayerCollide:
                    OnCollide(data as Collidable);
                    break;
                case Events.Tiles.Deactivate:
                    OnTileDeactivate(data as Tile);
                    break;
                case Events.PowerUps.Destroy:
                    DestroyPowerUp(data as PowerUp);
                    break;
                case Events.Player.PowerUp:
                    SetPowerUp(data as PowerUp);
                    break;
            }
        }

        /// <summary>
        /// Returns the centre of the grid cell under the character at ground height: (2.7, 1, -0.3)
        /// gives (2.5, 0, -0.5). Jumps, fall checks and tile matches all compare against this value
        /// rather than the raw position.
        /// </summary>
        public Vector3 SnapPosition
        {
            get
            {
                return new Vector3(0.5f + Mathf.Floor(transform.position.x), 0, 0.5f + Mathf.Floor(transform.position.z));
            }
        }

        public virtual void ResetCharacter()
        {
            StopAttack();
            LocalEventManager.Fire(Events.Player.Reset);
            FaceDirection(Vector3.back);

            // Layer 9 stays until Spawn switches the sprite to layer 0.
            SpriteObject.layer = 9;
            Rigidbody.isKinematic = true;

            transform.position = Constants.Tiles.StartAnchorPoint;
            transform.localScale = Vector3.one;
            transform.localRotation = Quaternion.Euler(Constants.Characters.DefaultRotation);
        }

        /// <summary>
        /// After a half wait, drops the character from 3 units above position onto it over
        /// JumpDuration. Lerp clamps its factor at 1, so the loop ends exactly at end. IsAlive only
        /// becomes true on landing, so collisions, falls and deaths are ignored during the drop.
        /// </summary>
        public IEnumerator Spawn(Vector3 position)
        {
            Vector3 start = position.Y(3);
            Vector3 end = position.Y(0);

            float deltaTime = 0;
            transform.position = start;

            yield return Constants.Wait.Half;

            LocalEventManager.Fire(Events.Player.Spawn);
            SpriteObject.layer = 0;
            while (transform.position != end)
            {
                deltaTime += Time.deltaTime;
                transform.position = Vector3.Lerp(start, end, deltaTime / JumpDuration);

                yield return null;
            }

            IsAlive = true;
            LocalEventManager.Fire(Events.Player.JumpEnd);
            OnSpawnEnd();
        }

        protected virtual void OnCollide(Collidable collidable)
        {
            // Hits after death and hits from the character's own collidables are ignored, and an
            // active shield means no damage is taken.
            if (IsAlive && collidable.Owner != this)
            {
                if (PowerUp && PowerUp.HasShield)
                {

                }
                else
                {
                    TakeDamage(collidable.DamageType);
                }
            }
        }

        /// <summary>
        /// Player.TakeDamage and Player.Death fire before the type is mapped to a death path. A
        /// type outside the four cases, such as ReduceHitpoint, fires both events but calls no
        /// death routine.
        /// </summary>
        protected virtual void TakeDamage(DamageType damageType)
        {
            LocalEventManager.Fire(Events.Player.TakeDamage, damageType);
            LocalEventManager.Fire(Events.Player.Death);

            switch (damageType)
            {
                case DamageType.Crush:
                    Crush();
                    break;
                case DamageType.None:
                    Death(DeathType.Melee);
                    break;
                case DamageType.Fire:
                    Death(DeathType.Projectile);
                    break;
                case DamageType.Frost:
                    Death(DeathType.Freeze);
                    break;
            }
        }

        /// <summary>
        /// Each death routine checks IsAlive first, so only the first of several overlapping causes
        /// runs. A fall turns physics on and drops the body at 3 units per second, while Death
        /// launches it upward at 6.
        /// </summary>
        protected virtual void Fall()
        {
            if (IsAlive)
            {
                OnDeath(DeathType.Fall);
                IsAlive = false;
                Rigidbody.isKinematic = false;
                Rigidbody.velocity = 3f * Vector3.down;
                SpriteObject.layer = 0;
                OnDefeat();
            }
        }

        protected virtual void Crush()
        {
            if (IsAlive)
            {
                OnDeath(DeathType.Crush);
                IsAlive = false;
                transform.localRotation = Quaternion.Euler(Constants.Characters.CrushRotation);
                transform.localScale = Constants.Characters.CrushScale;
                OnDefeat();
            }
        }

        protected virtual void Death(DeathType deathType)
        {
            if (IsAlive)
            {
                OnDeath(deathType);
                IsAlive = false;
                Rigidbody.isKinematic = false;
                Rigidbody.velocity = 6f * Vector3.up;
                OnDefeat();
            }
        }

        /// <summary>
        /// This hook runs while IsAlive is still true; Boss uses it to announce its defeat
        /// globally.
        /// </summary>
        protected virtual void OnDeath(DeathType deathType)
        {

        }

        protected virtual void OnDefeat()
        {
            StopAttack();
        }

        /// <summary>
        /// Stores the facing that attacks use and fires Player.Face, so the animator switches to
        /// the idle clip for that direction.
        /// </summary>
        protected virtual void FaceDirection(Vector3 direction)
        {
            Face = direction;
            LocalEventManager.Fire(Events.Player.Face, direction);
        }

        /// <summary>
        /// A blocked target ends the coroutine at once with no events. Otherwise the duration is
        /// boost × JumpDuration × power-up SpeedFactor, for example 1 × 0.25 × 0.8 = 0.2 s. The
        /// root moves linearly in x and z at y 0. The sprite child rises to 0.4 above the landing
        /// height in the first half and eases down in the second. Dying mid-air stops the loop and
        /// resets the sprite offset.
        /// </summary>
        public IEnumerator Jump(Vector3 direction, float boost = 1)
        {
            Vector3 end = SnapPosition + direction;
            if (TileManager.Instance.IsPositionBlocking(end))
            {
                yield break;
            }
            else
            {
                float jumpDuration = boost * JumpDuration * (PowerUp == null ? 1 : PowerUp.SpeedFactor);
                FaceDirection(direction);
                LocalEventManager.Fire(Events.Player.Jump, jumpDuration);

                IsJumping = true;
                Vector3 start = transform.position;
                Vector3 current = start;
                float deltaTime = 0;
                float height = start.y;
                float timeToPeak = jumpDuration / 2;
                // Lerp clamps at 1, so once deltaTime reaches jumpDuration, current equals end and
                // the loop exits.
                while (current != end && IsAlive)
                {
                    deltaTime += Time.deltaTime;
                    if (deltaTime < timeToPeak)
                    {
                        height = MathfExtensions.EaseOut(start.y, end.y + 0.4f, deltaTime / timeToPeak);
                    }
                    else
                    {
                        height = MathfExtensions.EaseIn(end.y + 0.4f, end.y, (deltaTime - timeToPeak) / timeToPeak);
                    }
                    current = new Vector3(Mathf.Lerp(start.x, end.x, deltaTime / jumpDuration),
                        0,
                        Mathf.Lerp(start.z, end.z, deltaTime / jumpDuration));

                    SpriteObject.transform.localPosition = height * Vector3.up;
                    transform.position = current;
                    yield return null;
                }

                IsJumping = false;

                if (IsAlive)
                {
                    LocalEventManager.Fire(Events.Player.JumpEnd, jumpDuration);
                    OnJumpEnd();
                }
                else
                {
                    SpriteObject.transform.localPosition = Vector3.zero;
                }
            }
        }

        protected virtual void OnSpawnEnd()
        {
            CheckFall();
        }

        protected virtual void OnJumpEnd()
        {
            CheckFall();
        }

        /// <summary>
        /// Standing on a cell with no tile fires Player.Fall unless a flying power-up is active.
        /// That event comes back through OnEvent to Fall and also reaches the animator.
        /// </summary>
        protected virtual void CheckFall()
        {
            if (!TileManager.Instance.IsPositionTiled(SnapPosition))
            {
                TriggerFall();
            }
        }

        protected virtual void TriggerFall()
        {
            if (!(PowerUp != null && PowerUp.Flying))
            {
                LocalEventManager.Fire(Events.Player.Fall);
            }
        }

        /// <summary>
        /// Cancels the previous attack and only stores the new enumerator; the caller must start it
        /// on this component for StopAttack to be able to stop it.
        /// </summary>
        public virtual void RegisterAttack(float duration, Vector3 targetPosition)
        {
            StopAttack();

            AttackCoroutine = Attack(duration, targetPosition);
        }

        protected virtual void StopAttack()
        {
            if (AttackCoroutine != null)
            {
                StopCoroutine(AttackCoroutine);
                AttackCoroutine = null;
            }
        }

        public virtual IEnumerator Attack(float duration, Vector3 targetPosition)
        {
            FaceDirection((targetPosition - transform.position).Face(Face));
            LocalEventManager.Fire(Events.Player.Attack, duration);
            
            yield return new WaitForSeconds(duration);

            EndAttack();
        }

        /// <summary>
        /// No AttackEnd fires after death, so the animator keeps its death clip.
        /// </summary>
        protected virtual void EndAttack()
        {
            if (IsAlive)
            {
                LocalEventManager.Fire(Events.Player.AttackEnd);
            }
        }

        /// <summary>
        /// A tile removed under a standing character triggers a fall at once. The tile's y is
        /// replaced by SnapPosition.y, so only x and z are compared. Characters in mid-jump are
        /// checked on landing instead.
        /// </summary>
        private void OnTileDeactivate(Tile tile)
        {
            if (IsAlive && !IsJumping)
            {
                if (tile.transform.position.Y(SnapPosition.y) == SnapPosition)
                {
                    TriggerFall();
                }
            }
        }

        /// <summary>
        /// A different power-up that is still active is expired before it is replaced.
        /// </summary>
        public void SetPowerUp(PowerUp powerUp)
        {
            if (PowerUp && PowerUp.Active && PowerUp != powerUp)
            {
                PowerUp.Expire();
            }

            PowerUp = powerUp;
        }

        /// <summary>
        /// Losing the current power-up while standing reruns the landing check, so a character held
        /// over a gap by flying falls at that moment.
        /// </summary>
        public void DestroyPowerUp(PowerUp powerUp)
        {
            if (PowerUp == powerUp)
            {
                PowerUp = null;
                if (IsAlive && !IsJumping)
                {
                    OnJumpEnd();
                }
            }
        }
    }
}
