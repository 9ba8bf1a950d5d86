using Isotope.Components.Managers;
using Isotope.Data.Assets;
using UnityEngine;

namespace Isotope.Components.Tiling
{
    /// <summary>
    /// Class Achievements.
    /// </summary>
    public class Achievements : BaseComponent
    {
        protected TileAsset TileAsset;

        /// <summary>
        /// The event types
        /// </summary>
        private static readonly int[] EventTypes =
        {
            (int) Helpers.Enums.LocalEvent.TileLoaded
        };

        /// <summary>
        /// Entry into the area is heard only after the tile loads as the achievements type.
        /// </summary>
        private static readonly int[] ActiveEventTypes =
        {
            (int) Helpers.Enums.LocalEvent.SelectionAreaEntered
        };

        public override void SubscribeEvents()
        {
            LocalEventManager.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case (int) Helpers.Enums.LocalEvent.TileLoaded:
                    SetTileAsset(data as TileAsset);
                    break;

                case (int) Helpers.Enums.LocalEvent.SelectionAreaEntered:
                    // Each entry fires the global event again; nothing here limits it.
                    EventManager.Global.Fire((int) Helpers.Enums.GameEvent.AchievementsAdded);
                    break;
            }
        }

        private void SetTileAsset(TileAsset tileAsset)
        {
            TileAsset = tileAsset;
            // Other tile types never subscribe, so they never report achievements. A null asset
            // throws here.
            if (TileAsset.TileType == Helpers.Enums.TileType.Achievements)
            {
                LocalEventManager.Subscribe(this, ActiveEventTypes);
            }
        }
    }
}
