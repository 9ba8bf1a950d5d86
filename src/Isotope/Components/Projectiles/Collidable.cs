using Isotope.Components.Characters;
using Isotope.Components.Pooling;
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using UnityEngine;

namespace Isotope.Components.Projectiles
{
    /// <summary>
    /// A pooled hit area: who made it, and the kind of damage it deals. A living character that
    /// enters it, other than its owner, is hit once (local Player.PlayerCollide on the character,
    /// which decides whether a shield absorbs it). The hit area then counts as collided and says so
    /// on its own object (local Projectile.Collide); when the hit killed the hero, the owner hears
    /// Player.KilledPlayer.
    /// </summary>
    public class Collidable : Poolable
    {
        public BaseComponent Owner;
        public DamageType DamageType;

        protected Collider Collider;
        protected bool Collided;

        protected override void Awake()
        {
            Collider = GetComponent<Collider>();
            base.Awake();
        }

        public override void Activate()
        {
            Collided = false;
            base.Activate();
        }

        protected virtual void OnTriggerEnter(Collider collider)
        {
            if (!Collided)
            {
                OnCollide(collider.GetComponent<Character>());
            }
        }

        protected virtual void OnCollide(Character character)
        {
            if (character != null && character.IsAlive && character != Owner)
            {
                Collided = true;
                character.LocalEventManager.Fire(Events.Player.PlayerCollide, this);

                if (!character.IsAlive && character == Player.Local && Owner)
                {
                    Owner.LocalEventManager.Fire(Events.Player.KilledPlayer, character);
                }
                LocalEventManager.Fire(Events.Projectile.Collide);
            }
        }
    }
}
