/*
 * The player's Character subclass. It registers itself as Player.Local and reports defeat, death,
 * fatal collisions and finished jumps as global events. OnCollide ignores collidables the player
 * owns and any collision after death.
 */
using System.Collections;

using UnityEngine;
using Isotope.Components.Managers;
using Isotope.Components.Projectiles;
using Isotope.Data.EventData.Emoticons;
using Isotope.Data.EventData.Tiling;
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using Isotope.Components.Tiling;

namespace Isotope.Components.Characters
{
    public class Player : Character
    {
        public static Player Local { get; private set; }

        protected override void Awake()
        {
            base.Awake();

            // Only the first Player to wake becomes Local; later ones leave it unchanged.
            if (Local == null)
            {
                Local = this;
            }
        }

        protected override void OnDefeat()
        {
            StartCoroutine(Defeat());
        }

        protected override void OnDeath(DeathType deathType)
        {
            // PlayerDeath goes out before the base death handling runs.
            EventManager.Global.Fire(Events.Player.PlayerDeath, deathType);
            base.OnDeath(deathType);
        }

        protected override void OnCollide(Collidable collidable)
        {
            if (IsAlive && collidable.Owner != this)
            {
                // IsAlive was true on entry, so PlayerCollide fires only for the collision that
                // ends the player's life.
                base.OnCollide(collidable);

                if (!IsAlive)
                {
                    EventManager.Global.Fire(Events.Player.PlayerCollide, collidable);
                }
            }
        }

        protected virtual IEnumerator Defeat()
        {
            // Game.Defeat is delayed so the defeat can play first.
            yield return Constants.Wait.One;

            EventManager.Global.Fire(Events.Game.Defeat);
        }

        protected override void Fall()
        {
            base.Fall();
        }

        protected override void OnJumpEnd()
        {
            base.OnJumpEnd();

            // Moved fires after the base end-of-jump handling has run.
            EventManager.Global.Fire(Events.Player.Moved, this);
        }
    }
}
