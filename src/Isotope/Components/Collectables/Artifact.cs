/*
 * Artifact pickup that gets its index through a local event. When the artifact hint is enabled, it
 * shows a running count of collected artifacts. While the hint is shown, it listens to the global
 * CollectArtifact event and rewrites the text from CollectableManager's count. It stops listening
 * when it is collected or deactivated.
 */
using Isotope.Components.Animator;
using Isotope.Components.Managers;
using Isotope.Components.Tiling;
using Isotope.Helpers;
using Isotope.Helpers.Enums;

namespace Isotope.Components.Collectables
{
	public class Artifact : Collectable
	{
        private static int[] EventTypes = new[]
        {
            Events.Collectable.SetArtifactIndex,
        };

        private static int[] GlobalEventTypes = new[]
        {
            Events.Collectable.CollectArtifact,
        };

        /// <summary>
        /// Set only from the SetArtifactIndex payload, which must be a boxed int.
        /// </summary>
        public int ArtifactIndex { get; protected set; }

        public override void SubscribeEvents()
        {
            // Only local events are subscribed here; CheckShouldShowHint adds the global
            // subscription.
            LocalEventManager.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.Collectable.SetArtifactIndex:
                    this.ArtifactIndex = (int)data;
                    break;
                case Events.Collectable.CollectArtifact:
                    this.UpdateHint();
                    break;
            }
        }

        protected override void OnCollect()
        {
            // A collected artifact shows no hint, so it stops answering the count.
            EventManager.Global.Unsubscribe(this, GlobalEventTypes);

            var particles = ComponentManager.Instance.GetPooledComponent<ParticleAnimator>(PoolableType.ArtifactParticles);
            particles.transform.position = this.transform.position;
            particles.Play();

            // base.OnCollect marks the artifact collected, fires Collect locally and globally, and
            // removes the hint. All of this happens before the global CollectArtifact below, so
            // its listeners receive it after the Collect events.
            base.OnCollect();

            EventManager.Global.Fire(Events.Collectable.CollectArtifact);
        }

        public override void Deactivate()
        {
            // So does one pooled uncollected, with its grid.
            EventManager.Global.Unsubscribe(this, GlobalEventTypes);
            base.Deactivate();
        }

        protected override void CheckShouldShowHint()
        {
            // Runs on each Activate through the base class. When the flag is off, no hint appears
            // and no global subscription is made.
            if (LocalDataHelper.ArtifactHint)
            {
                EventManager.Global.Subscribe(this, GlobalEventTypes);

                this.ShowHint("Collect 0/3");
            }
        }

        protected void UpdateHint()
        {
            // The denominator is the literal 3, the same count ArtifactAnimator builds animations
            // for.
            this.ShowHint("Collect " + CollectableManager.Instance.ArtifactsCollected + "/3");
        }
    }
}
