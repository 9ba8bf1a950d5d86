/*
 * Looks up the idle and attack Spine animations named by a DragonAsset and plays them as the
 * dragon's local events arrive: a looping idle when the data comes in, then on Attack one pass of
 * the attack clip with idle queued after it. UpdateAnimations caches the looked-up animations and
 * looks them up again only when the asset names a different one.
 */
using Spine;
using Isotope.Components.Animator;
using Isotope.Data.Assets;
using Isotope.Helpers;
using System;

namespace Isotope.Components.Characters
{
    /// <summary>
    /// Drives the dragon's Spine animations from its local SetDragonData and Attack events.
    /// </summary>
    public class DragonAnimator : BaseAnimator
    {   
        protected static int[] EventTypes = new int[]
        {
            Events.Dragon.SetDragonData,
            Events.Dragon.Attack
        };

        protected DragonAsset DragonAsset;

        protected Animation IdleAnimation;
        protected Animation AttackAnimation;

        public override void SubscribeEvents()
        {
            LocalEventManager.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.Dragon.SetDragonData:
                    // SetDragonData must arrive before Attack, because the attack reads DragonAsset
                    // and the animations resolved here.
                    DragonAsset = data as DragonAsset;
                    
                    UpdateAnimations();
                    
                    SetAnimation(IdleAnimation, true);
                break;
                case Events.Dragon.Attack:
                    // The third argument is the attack clip's length divided by AttackDuration, so
                    // a 2-second clip with AttackDuration 1 gives 2. Idle is queued to loop once
                    // the non-looping attack ends.
                    SetAnimation(AttackAnimation, false, AttackAnimation.duration / DragonAsset.AttackDuration);
                    QueueAnimation(IdleAnimation, true);
                break;
            }
        }

        protected override void UpdateAnimations()
        {
            base.UpdateAnimations();

            // Before any SetDragonData arrives there is no asset, so only the base update runs.
            if (DragonAsset == null)
            {
                return;
            }

            // The lookup is skipped when the cached animation already has the requested name, so
            // the cached animations are kept when a pooled dragon is reused with the same asset.
            if (IdleAnimation == null || IdleAnimation.Name != DragonAsset.IdleAnimation)
            {
                IdleAnimation = GetAnimation(DragonAsset.IdleAnimation);
            }

            if (AttackAnimation == null || AttackAnimation.Name != DragonAsset.AttackAnimation)
            {
                AttackAnimation = GetAnimation(DragonAsset.AttackAnimation);
            }
        }
    }
}
