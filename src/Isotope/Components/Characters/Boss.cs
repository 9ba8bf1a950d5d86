/*
 * Drives a boss character on top of the base Character behaviour. A Player.SetBossAsset event sets
 * hitpoints, jump timing and attack waits, and passes the look on to CharacterAnimator through
 * Player.SetCharacterAsset. Each hit removes one hitpoint and is reported globally until the count
 * reaches zero, when the ordinary death handling takes over. Every landing leaves a short-lived
 * lethal crush zone under the boss. An attack faces the target, waits the pre-attack time, spawns
 * the asset's attack object and waits the post-attack time, so SetBossAsset must have run before
 * Attack reads BossAsset.
 */
using System.Collections;
using UnityEngine;
using Isotope.Data.Assets;
using Isotope.Components.Managers;
using Isotope.Components.Pooling;
using Isotope.Components.Projectiles;
using Isotope.Components.Tiling;
using Isotope.Helpers;
using Isotope.Helpers.Enums;

namespace Isotope.Components.Characters
{
    public class Boss : Character
    {
        /// <summary>
        /// These local events are added to the ones Character subscribes to; base.SubscribeEvents
        /// registers the rest.
        /// </summary>
        private static int[] EventTypes = new int[]
        {
            Events.Player.SetBossAsset,
            Events.Player.KilledPlayer
        };

        public BossAsset BossAsset { get; protected set; }
        protected int Hitpoints;

        /// <summary>
        /// These waits are built once per asset, so every attack reuses the same objects.
        /// </summary>
        protected WaitForSeconds WaitPreAttack;
        protected WaitForSeconds WaitPostAttack;

        public override void SubscribeEvents()
        {
            LocalEventManager.Subscribe(this, EventTypes);
            
            base.SubscribeEvents();
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                // Player.SetBossAsset carries the BossAsset that configures this boss; a payload that is
                // not a BossAsset arrives as null and SetBossAsset then throws on the Hitpoints
                // read.
                case Events.Player.SetBossAsset:
                    SetBossAsset(data as BossAsset);
                    break;
                case Events.Player.KilledPlayer:
                    KilledPlayer();
                    break;
                default:
                    base.OnEvent(eventName, data);
                    break;
            }
        }

        public override void ResetCharacter()
        {
            base.ResetCharacter();
        }

        protected virtual void KilledPlayer()
        {
            // The "Evil" string reaches CharacterAnimator as an emoticon name through its
            // Player.Express string branch.
            LocalEventManager.Fire(Events.Player.Express, "Evil");
        }

        protected virtual void SetBossAsset(BossAsset bossAsset)
        {
            BossAsset = bossAsset;
            Hitpoints = BossAsset.Hitpoints;

            JumpDuration = BossAsset.JumpDuration;

            // CharacterAnimator on the same local event manager receives this and loads the
            // skeleton and skin.
            LocalEventManager.Fire(Events.Player.SetCharacterAsset, BossAsset.Character);

            WaitPreAttack = new WaitForSeconds(BossAsset.PreAttackDuration);
            WaitPostAttack = new WaitForSeconds(BossAsset.PostAttackDuration);
        }

        /// <summary>
        /// The damage type only matters on the killing hit, and hits count only while Player.Local
        /// is alive. With 3 hitpoints, the first two hits leave 2 and 1 and fire ReduceHitpoint for
        /// the animator's red flash. The third leaves 0 and hands the original type to
        /// Character.TakeDamage, which kills the boss.
        /// </summary>
        protected override void TakeDamage(DamageType damageType)
        {
            if (Player.Local.IsAlive)
            {
                Hitpoints--;
                // Global listeners get the remaining count, including 0 on the killing hit.
                EventManager.Global.Fire(Events.Player.HitBoss, Hitpoints);

                if (Hitpoints > 0)
                {
                    LocalEventManager.Fire(Events.Player.TakeDamage, DamageType.ReduceHitpoint);
                }
                else
                {
                    base.TakeDamage(damageType);
                }
            }
        }

        /// <summary>
        /// The crush starts after the base fall check, whatever that check found.
        /// Character.DestroyPowerUp also calls OnJumpEnd, so losing a power-up while standing
        /// spawns a crush as well.
        /// </summary>
        protected override void OnJumpEnd()
        {
            base.OnJumpEnd();
            StartCoroutine(SpawnCrush());
        }

        protected override void OnDeath(DeathType deathType)
        {
            base.OnDeath(deathType);
            EventManager.Global.Fire(Events.Player.DefeatedBoss, this);
        }

        protected virtual IEnumerator SpawnCrush()
        {
            // The boss is the owner, so Character.OnCollide ignores the crush for the boss itself,
            // while other characters that touch it take Crush damage. The collidable is
            // deactivated after Constants.Wait.Fifth.
            Collidable crush = ComponentManager.Instance.GetPooledComponent<Collidable>(PoolableType.Lethal);
            crush.Owner = this;
            crush.DamageType = DamageType.Crush;
            crush.transform.position = transform.position;
            
            yield return Constants.Wait.Fifth;

            crush.Deactivate();
        }

        /// <summary>
        /// BossController passes the pre plus post durations as the total, and this override splits
        /// that time around spawning the attack object. EndAttack then returns the animator to idle
        /// if the boss is still alive.
        /// </summary>
        public override IEnumerator Attack(float duration, Vector3 targetPosition)
        {
            FaceDirection((targetPosition - transform.position).Face(Face));
            LocalEventManager.Fire(Events.Player.Attack, duration);
            
            yield return WaitPreAttack;

            SpawnAttack();

            yield return WaitPostAttack;

            EndAttack();
        }

        protected virtual void SpawnAttack()
        {
            // Each attack object comes from the pool and is owned by the boss. Swipe and Fissure
            // start one tile ahead along Face. The swipe is turned 90 degrees about Y when Face
            // points along x. The fissure range is the asset range cast to int, so 3.7 gives 3.
            switch (BossAsset.AttackType)
            {
                case AttackType.AOE:
                    Explosion explosion = ComponentManager.Instance.GetPooledComponent<Explosion>(PoolableType.AOE);
                    explosion.Owner = this;
                    explosion.transform.position = transform.position;
                    break;
                case AttackType.Swipe:
                    Explosion swipe = ComponentManager.Instance.GetPooledComponent<Explosion>(PoolableType.Swipe);
                    swipe.Owner = this;
                    swipe.transform.position = transform.position + Face;
                    if (Face.x == 0)
                    {
                        swipe.transform.rotation = Quaternion.identity;
                    }
                    else
                    {
                        swipe.transform.rotation = Quaternion.Euler(0, 90, 0);
                    }
                    break;
                case AttackType.Fissure:
                    FissureArray fissureArray = ComponentManager.Instance.GetPooledComponent<FissureArray>(PoolableType.FissureArray);
                    fissureArray.Owner = this;
                    fissureArray.transform.position = transform.position + Face;
                    fissureArray.Direction = Face;
                    fissureArray.Range = (int)BossAsset.AttackRange;
                    fissureArray.Spawn();
                    break;
            }
        }
    }
}
