/*
 * Pickup carrying a random gold amount chosen on every Activate, between GoldMin and GoldMax, with
 * a boost from the current tile level for bag types. It also shows a one-time Collect hint for
 * each pickup type and clears the matching LocalDataHelper flag the first time that type appears.
 */
using Isotope.Components.Characters;
using Isotope.Components.Pooling;
using Isotope.Components.Tiling;
using Isotope.Components.Managers;
using Isotope.Components.Tutorial;
using Isotope.Helpers;
using Isotope.Helpers.Enums;

namespace Isotope.Components.Collectables
{
    public class Gold : Collectable
    {
        public int GoldMin;
        public int GoldMax;

        /// <summary>
        /// Recomputed on each activation, after base Activate has already run the hint check.
        /// </summary>
        public int GoldRandom { get; protected set; }

        public override void Activate()
        {
            base.Activate();

            this.RandomiseGold();
        }

        public void RandomiseGold()
        {
            // Equal bounds skip the random call and use GoldMin directly.
            this.GoldRandom = this.GoldMin == this.GoldMax ? this.GoldMin : this.GoldMin.Between(this.GoldMax);

            switch (this.CollectableType)
            {
                case CollectableType.Bag:
                case CollectableType.GoblinBag:
                    // Only bags get the boost. With 10 gold, level 2 and a boost of 0.25 per
                    // level, 10 * (1 + 0.5) = 15. The cast truncates any fraction toward zero.
                    this.GoldRandom = (int)(this.GoldRandom * (1 + TileManager.Instance.Level * Constants.Collectables.GoldBoostPerLevel));
                    break;
            }
        }

        protected override void CheckShouldShowHint()
        {
            var foundHint = false;

            switch (CollectableType)
            {
                case CollectableType.Bag:
                    if (LocalDataHelper.BagHint)
                    {
                        foundHint = true;

                        LocalDataHelper.BagHint = false;
                    }
                    break;
                case CollectableType.GoblinBag:
                    if (LocalDataHelper.GoblinBagHint)
                    {
                        foundHint = true;

                        LocalDataHelper.GoblinBagHint = false;
                    }
                    break;
                // Chest extends Gold, so chests reach this case too.
                case CollectableType.Chest:
                    if (LocalDataHelper.ChestHint)
                    {
                        foundHint = true;

                        LocalDataHelper.ChestHint = false;
                    }
                    break;
            }

            // Each flag is cleared when its hint is shown, so the hint appears only on the first
            // pickup of that type.
            if (foundHint)
            {
                this.ShowHint("Collect");
            }
        }
    }
}
