/*
 * Picks one of three looping artifact animations from the index that comes with the local
 * SetArtifactIndex event.
 */
using System.Collections.Generic;
using Isotope.Components.Animator;
using Isotope.Helpers;

namespace Isotope.Components.Collectables 
{
    public class ArtifactAnimator : BaseAnimator
    {
        private static int[] EventTypes = new[]
        {
            Events.Collectable.SetArtifactIndex,
        };

        protected List<Spine.Animation> ArtifactAnimations;

        public override void SubscribeEvents()
        {
            LocalEventManager.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.Collectable.SetArtifactIndex:
                    this.SetArtifactIndex((int)data);
                    break;
            }
        }

        protected override void UpdateAnimations()
        {
            // The list is created once and cleared on every rebuild, so repeated UpdateAnimations
            // calls keep exactly three entries: the ArtifactAnimation constant followed by 1, 2
            // and 3.
            if (this.ArtifactAnimations == null) this.ArtifactAnimations = new List<Spine.Animation>(3);

            this.ArtifactAnimations.Clear();
            for (var i = 1; i  <= 3; i++)
            {
                this.ArtifactAnimations.Add(this.GetAnimation(Isotope.Helpers.Constants.Collectables.ArtifactAnimation + i));
            }
        }

        protected void SetArtifactIndex(int index)
        {
            // The index wraps by the list count: index 4 gives 4 % 3 = 1, the second animation.
            // UpdateAnimations must have filled the list first.
            this.SetAnimation(this.ArtifactAnimations[index % this.ArtifactAnimations.Count], true);
        }
    }
}
