/*
 * Turns a tile into a turret that fires pooled projectiles at the player. SetTileAsset reads the
 * timings from the tower asset. It then either starts the AutoShoot loop or waits for player-move
 * events, which reach CheckPlayerPosition. Manual towers shoot along an axis or at the player's
 * position through ShootLinear or ShootTrajectory; auto towers only set _autoShootActive and let
 * the loop fire. Every path ends in Shoot, whose _shooting flag lets only one shot run at a time.
 */
using Isotope.Components.Characters;
using Isotope.Components.Managers;
using Isotope.Components.Pooling;
using Isotope.Components.Projectiles;
using Isotope.Components.Tutorial;
using Isotope.Data.Assets;
using Isotope.Data.EventData.Emoticons;
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using System.Collections;
using UnityEngine;

namespace Isotope.Components.Tiling
{
	/// <summary>
	/// Tower behaviour for a tile. It listens locally for tile selection, deselection and player
	/// death. It also subscribes globally to player steps, but only once a tower tile asset has
	/// been selected, and until the tile leaves or goes back to its pool.
	/// </summary>
	public class Tower : BaseComponent
	{
		public TileAsset TileAsset { get; protected set; }
		/// <summary>
		/// Gate owned by Shoot: true from the start of a shot until its interval has passed.
		/// </summary>
		public bool _shooting = false;
		/// <summary>
		/// Set by SetTileAsset; the AutoShoot loop keeps running while this is true.
		/// </summary>
		public bool _active = false;
		/// <summary>
		/// Whether the player was last found within range; written by CheckPlayerPosition and read
		/// by AutoShoot.
		/// </summary>
		public bool _autoShootActive = false;
		protected WaitForSeconds ShootDelay;
		protected WaitForSeconds InteractDuration;
		protected WaitForSeconds ShootInterval;
		/// <summary>
		/// Player's snapped position from the latest move event; trajectory shots read it at
		/// launch, after the delay.
		/// </summary>
		protected Vector3 PlayerPosition;
		protected Coroutine AutoShootCoroutine;

		private static int[] EventTypes = { Events.Tiles.SetTileAsset, Events.Tiles.Deactivate, Events.Tiles.Pool, Events.Player.KilledPlayer };
		private static int[] ActiveEventTypes = { Events.Player.Moved };

		public override void SubscribeEvents()
		{
			LocalEventManager.Subscribe(this, EventTypes);
		}

		public override void OnEvent(int eventName, object data)
		{
			switch (eventName)
			{
				case Events.Tiles.SetTileAsset:
					SetTileAsset(data as TileAsset);
					break;
				case Events.Player.Moved:
					CheckPlayerPosition(data as Player);
					break;
				case Events.Tiles.Deactivate:
				case Events.Tiles.Pool:
					// StopAutoShoot halts any Shoot part-way, before it can reset _shooting
					// itself, so the flags are cleared here; otherwise a manual tower reused from
					// the pool would stay blocked.
					_shooting = false;
					_autoShootActive = false;
					StopAutoShoot();
					EventManager.Global.Unsubscribe(this, ActiveEventTypes);
					break;
                case Events.Player.KilledPlayer:
                    KilledPlayer();
                    break;
			}
		}

		protected void CheckPlayerPosition(Player player)
		{
			PlayerPosition = player.SnapPosition;
			// Offset from tower to player; the sign on each axis picks the side whose range
			// applies.
			var delta = PlayerPosition - transform.position;
			if (TileAsset.TowerTileAsset.AutoShoot)
			{
				// Comparing the one magnitude against each range passes whenever the distance is
				// within the largest of the four. Example: ranges 2, 2, 5, 1 and distance 4 give
				// true through ForwardRange, even with the player behind.
				_autoShootActive = delta.magnitude <= TileAsset.TowerTileAsset.LeftRange || 
                    delta.magnitude <= TileAsset.TowerTileAsset.RightRange ||
					delta.magnitude <= TileAsset.TowerTileAsset.ForwardRange ||
					delta.magnitude <= TileAsset.TowerTileAsset.BackRange;
			}
			else
			{
				// Manual towers try one shot per move event, and Shoot drops it if a shot is
				// already running.
				ShootAtPlayer(player, delta);
			}
		}

		protected void KilledPlayer()
		{
			// The emoticon is attached to this tower's own game object.
			EventManager.Global.Fire(Events.Emoticons.Express, new Expression { Emoticon = "Evil", Offset = Constants.Characters.AttackEmoticonOffset, Target = gameObject });
		}

		protected void ShootAtPlayer(Player player, Vector3 delta)
		{
			switch (TileAsset.TowerTileAsset.TowerType)
			{
				case TowerType.Linear:
					ShootLinear(delta);
					break;
                case TowerType.Trajectory:
                    StartCoroutine(ShootTrajectory());
                    break;
			}
		}

        protected IEnumerator ShootTrajectory()
        {
            var delta = PlayerPosition - transform.position;
            // Accepts the player only inside a box around the tower: each axis is checked against
            // the range on its own side, with strict bounds. Example: delta (-2, 0, 3) with
            // LeftRange 3 and ForwardRange 3 fails, since 3 is not below 3.
            var xInRange = (delta.x == 0.0f || (delta.x > 0.0f && delta.x < TileAsset.TowerTileAsset.RightRange) || (delta.x < 0.0f && Mathf.Abs(delta.x) < TileAsset.TowerTileAsset.LeftRange));
            var zInRange = (delta.z == 0.0f || (delta.z > 0.0f && delta.z < TileAsset.TowerTileAsset.ForwardRange) || (delta.z < 0.0f && Mathf.Abs(delta.z) < TileAsset.TowerTileAsset.BackRange));
            if (xInRange && zInRange)
            {
                // For trajectory towers Shoot replaces this target with the latest PlayerPosition
                // anyway.
                yield return StartCoroutine(Shoot(PlayerPosition));
            }
            else
            {
                // Out of range it only waits briefly before ending, which paces the AutoShoot
                // loop.
                yield return Constants.Wait.Tenth;
            }
        }

		protected void ShootLinear(Vector3 delta)
		{
			// Fires only when the player shares a row or column with the tower and is within that
			// side's range, inclusive; diagonal positions and a zero delta fire nothing. Example:
			// delta (0, 0, -2) with BackRange 2 shoots back.
			if (delta.x == 0f)
			{
				if (delta.z > 0f && delta.z <= TileAsset.TowerTileAsset.ForwardRange)
				{
					StartCoroutine(Shoot(Vector3.forward));
				}
				else if (delta.z < 0f && Mathf.Abs(delta.z) <= TileAsset.TowerTileAsset.BackRange)
				{
					StartCoroutine(Shoot(Vector3.back));
				}
			}
			else if (delta.z == 0f)
			{
				if (delta.x > 0f && delta.x <= TileAsset.TowerTileAsset.RightRange)
				{
					StartCoroutine(Shoot(Vector3.right));
				}
				else if (delta.x < 0f && Mathf.Abs(delta.x) <= TileAsset.TowerTileAsset.LeftRange)
				{
					StartCoroutine(Shoot(Vector3.left));
				}
			}
		}

		protected IEnumerator ShootLinear()
		{
			// Direction is the range-weighted sum of the four axes, so opposite sides cancel.
			// Example: Forward 3, Back 1, Right 2, Left 2 sum to (0, 0, 2), normalized to straight
			// forward.
			var autoshootDirection = (TileAsset.TowerTileAsset.ForwardRange * Vector3.forward +
				TileAsset.TowerTileAsset.RightRange * Vector3.right +
				TileAsset.TowerTileAsset.BackRange * Vector3.back +
				TileAsset.TowerTileAsset.LeftRange * Vector3.left).normalized;
			yield return StartCoroutine(Shoot(autoshootDirection));
		}

		protected IEnumerator AutoShoot()
		{
			_shooting = false;
			// Ends when _active drops or when StopAutoShoot halts it; each pass waits on a shot or
			// a short pause.
			while (_active)
			{
				// Skipping while _shooting avoids starting shots that Shoot would drop at once.
				if (_autoShootActive && !(_shooting))
				{
					switch (TileAsset.TowerTileAsset.TowerType)
					{
						case TowerType.Linear:
							yield return StartCoroutine(ShootLinear());
							break;
						case TowerType.Trajectory:
                            yield return StartCoroutine(ShootTrajectory());
							break;
					}
				}
				else
				{
					yield return Constants.Wait.Tenth;
				}
			}
		}

		protected void StopAutoShoot()
		{
			// Stops every coroutine on this component, not only AutoShoot, so pending shots and
			// trajectory checks end too.
			StopAllCoroutines();
		}

		/// <summary>
		/// While _shooting is true, further calls end at once. Timeline: ShootDelay, spawn, the
		/// rest of InteractDuration, InteractFinish, ShootInterval, then the gate reopens.
		/// </summary>
		protected IEnumerator Shoot(Vector3 target)
		{
			if (!(_shooting))
			{
				_shooting = true;
				LocalEventManager.Fire(Events.Tiles.Interact);
				yield return ShootDelay;
				// The cast needs the pooled projectile to be a Collidable; the tower becomes its
				// Owner.
				var projectile = ComponentManager.Instance.GetPooledComponent<Poolable>(TileAsset.TowerTileAsset.Projectile);
				(projectile as Collidable).Owner = this;
				projectile.transform.position = transform.position + TileAsset.TowerTileAsset.ProjectileOffset;
				// Trajectory shots aim at where the player is after the delay, not where they were
				// when the shot began.
				if (TileAsset.TowerTileAsset.TowerType == TowerType.Trajectory)
				{
					target = PlayerPosition;
				}
				// The target is a direction for linear shots and a world position for trajectory
				// shots; it reaches the projectile through its local Launch event.
				projectile.LocalEventManager.Fire(Events.Projectile.Launch, target);
				yield return InteractDuration;
				LocalEventManager.Fire(Events.Tiles.InteractFinish);
				yield return ShootInterval;
				_shooting = false;
			}
		}

		private void SetTileAsset(TileAsset tileAsset)
		{
			// Any asset, tower or not, marks the tile active and clears the range flag.
			_active = true;
			_autoShootActive = false;
			TileAsset = tileAsset;
			if (TileAsset.TileType == TileType.Tower)
			{
				ShootDelay = new WaitForSeconds(TileAsset.TowerTileAsset.ShootDelay);
				// Holds only the interact time left after ShootDelay, so the two together equal
				// InteractDuration. Example: 1.0 and 0.3 give 0.7.
				InteractDuration = new WaitForSeconds(TileAsset.InteractDuration - TileAsset.TowerTileAsset.ShootDelay);
				// The per-level term scales the base interval, and Mathf.Max makes
				// MaxShootInterval a floor. Example: 2 + (-0.25 × 4) = 1, with a floor of 1.5,
				// gives 1.5.
				ShootInterval = new WaitForSeconds(Mathf.Max(TileAsset.TowerTileAsset.ShootInterval + (TileAsset.TowerTileAsset.ShootIntervalPerLevel * TileManager.Instance.Level), 
					TileAsset.TowerTileAsset.MaxShootInterval));
				if (TileAsset.TowerTileAsset.AutoShoot)
				{
					// Clearing first leaves a single AutoShoot loop when the tile is assigned
					// again.
					StopAutoShoot();
					StartCoroutine(AutoShoot());
				}

                // Both tower kinds need move events: manual towers shoot from them, auto towers
                // update the range flag.
                EventManager.Global.Subscribe(this, ActiveEventTypes);
                ShowHint();
			}
			else
			{
				EventManager.Global.Unsubscribe(this, ActiveEventTypes);
			}
		}

        private void ShowHint()
        {
            // The hint appears once: the flag is cleared first, so later towers skip it while it
            // stays false.
            if (LocalDataHelper.TowerHint)
            {
                LocalDataHelper.TowerHint = false;
                var hint = ComponentManager.Instance.GetPooledComponent<Hint>(PoolableType.Hint);
                hint.transform.localScale = Vector3.one;
                hint.transform.SetParent(transform);
                hint.transform.localPosition = 0.5f * Vector3.up;
                hint.Show("Danger!", Constants.Colors.Red);
            }
        }
	}
}
