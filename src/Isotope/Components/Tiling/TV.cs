/*
 * Ties a TV tile to the ad flow. An interaction asks globally for an ad to load, and when an ad
 * finishes, the tile fires InteractFinish locally so the tile and its animator return to idle.
 * Both the local Interact subscription and the global ad subscriptions exist only while the asset
 * is a TV tile.
 */
using Isotope.Components.Animator;
using Isotope.Components.Managers;
using Isotope.Data.Assets;
using Isotope.Helpers;
using Isotope.Helpers.Enums;

namespace Isotope.Components.Tiling {

    public class TV : BaseComponent {
        // Event Handling

        private static int[] EventTypes = new int[] {
        Events.Tiles.SetTileAsset
    };

        /// <summary>
        /// Subscribed only for TV tiles, and dropped when the tile is reused as another type.
        /// </summary>
        private static int[] ActiveEventTypes = new int[] {
        Events.Tiles.Interact
    };

        private static int[] ActiveGlobalEventTypes = new int[] {
        Events.Ads.Start,
        Events.Ads.Finish
    };

        protected TileAsset TileAsset;

        public override void SubscribeEvents() {
            LocalEventManager.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data) {
            switch (eventName) {
                case Events.Tiles.SetTileAsset:
                    SetTileAsset(data as TileAsset);
                    break;
                case Events.Tiles.Interact:
                    EventManager.Global.Fire(Events.Ads.Load);
                    break;
                // Subscribed globally, so any finished ad ends the interaction on every tile that
                // is currently a TV tile.
                case Events.Ads.Finish:
                    LocalEventManager.Fire(Events.Tiles.InteractFinish);
                    break;
            }
        }

        /// <summary>
        /// Subscribing and unsubscribing on each assignment keeps reused tiles from reacting to
        /// ads.
        /// </summary>
        private void SetTileAsset(TileAsset tileAsset) {
            TileAsset = tileAsset;

            if (TileAsset.TileType == TileType.TV) {
                LocalEventManager.Subscribe(this, ActiveEventTypes);
                EventManager.Global.Subscribe(this, ActiveGlobalEventTypes);
            } else {
                LocalEventManager.Unsubscribe(this, ActiveEventTypes);
                EventManager.Global.Unsubscribe(this, ActiveGlobalEventTypes);
            }
        }
    }
}
