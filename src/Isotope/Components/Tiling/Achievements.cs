/*
 * Lets a tile start the achievements screen: when the tile's asset is of the Achievements type,
 * its Interact events raise the global AchievementsStart event.
 */
using Isotope.Components.Managers;
using Isotope.Data.Assets;
using Isotope.Helpers;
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
            Events.Tiles.SetTileAsset
        };

        private static readonly int[] ActiveEventTypes =
        {
            Events.Tiles.Interact
        };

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

                case Events.Tiles.Interact:
                    EventManager.Global.Fire(Events.Social.AchievementsStart);
                    break;
            }
        }

        /// <summary>
        /// The Interact subscription is decided again on every asset change, so a tile whose asset
        /// switches away from Achievements stops answering Interact. SetTileAsset stays subscribed
        /// from SubscribeEvents.
        /// </summary>
        private void SetTileAsset(TileAsset tileAsset)
        {
            TileAsset = tileAsset;
            if (TileAsset.TileType == Helpers.Enums.TileType.Achievements)
            {
                LocalEventManager.Subscribe(this, ActiveEventTypes);
            }
            else
            {
                LocalEventManager.Unsubscribe(this, ActiveEventTypes);
            }
        }
    }
}
