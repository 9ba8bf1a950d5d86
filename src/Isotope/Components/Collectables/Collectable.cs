/*
 * Shared base for pooled pickups. Activate resets Collected and fires the local Spawn event for
 * the animator. A trigger contact from a living Player calls the overridable OnCollect, which
 * fires Collect locally and globally. The local CollectComplete event then deactivates the pickup.
 * Subclasses override CheckShouldShowHint to show an optional pooled hint through ShowHint, and
 * the hint is released on collect or deactivation.
 */
using Isotope.Components.Characters;
using Isotope.Components.Pooling;
using Isotope.Components.Managers;
using Isotope.Components.Tutorial;
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using UnityEngine;

namespace Isotope.Components.Collectables 
{
    /// <summary>
    /// Base pooled pickup: a live player's trigger collects it once, and it deactivates when its
    /// animator fires Collectable.CollectComplete.
    /// </summary>
    public class Collectable : Poolable
    {
        public CollectableType CollectableType;

        public Vector3 Offset;
        public Vector3 HintOffset;

        /// <summary>
        /// Prevents a second collection while the collect animation plays; reset on every Activate.
        /// </summary>
        protected bool Collected;

        /// <summary>
        /// Pooled Hint parented to this object, or null when no hint is shown.
        /// </summary>
        protected Hint Hint;

        private static int[] EventTypes = new[]
        {
            Events.Collectable.CollectComplete,
        };

        public override void SubscribeEvents()
        {
            LocalEventManager.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.Collectable.CollectComplete:
                    this.Deactivate();
                    break;
            }
        }

        public override void Activate()
        {
            base.Activate();

            // Local listeners such as CollectableAnimator start their spawn animation from this
            // event.
            LocalEventManager.Fire(Events.Collectable.Spawn);

            this.Collected = false;
            this.CheckShouldShowHint();
        }

        public override void Deactivate()
        {
            // Releasing the hint here returns it on every deactivation, including deactivations
            // without a collect.
            this.DeactivateHint();

            base.Deactivate();
        }

        protected void DeactivateHint()
        {
            // Unity's object check also treats a destroyed Hint as absent.
            if (this.Hint)
            {
                this.Hint.Deactivate();
                this.Hint = null;
            }
        }

        protected void OnTriggerEnter(Collider collider)
        {
            // Only the first qualifying contact counts; dead players and colliders without a
            // Player component are ignored.
            if (!this.Collected)
            {
                var player = collider.GetComponent<Player>();
                if (player != null && player.IsAlive)
                {
                    this.OnCollect();
                }
            }
        }

        protected virtual void OnCollect()
        {
            this.Collected = true;

            // The collectable itself is the payload of both events.
            LocalEventManager.Fire(Events.Collectable.Collect, this);
            EventManager.Global.Fire(Events.Collectable.Collect, this);
            this.DeactivateHint();
        }

        /// <summary>
        /// Empty by default, so the base class never shows a hint.
        /// </summary>
        protected virtual void CheckShouldShowHint()
        {
        }

        protected virtual void ShowHint(string hint)
        {
            if (this.Hint == null)
            {
                this.Hint = ComponentManager.Instance.GetPooledComponent<Hint>(PoolableType.Hint);
                // Scale is reset and kept local while parenting, so the hint has unit scale under
                // this transform.
                this.Hint.transform.localScale = Vector3.one;
                this.Hint.transform.SetParent(this.transform, false);
                this.Hint.transform.localPosition = this.HintOffset;
                this.Hint.Show(hint);
            }
            else
            {
                // An existing hint only gets new text; its parent and position stay as first set.
                this.Hint.SetHint(hint);
            }
        }
    }
}
