/*
 * Makes a level-select tile open the level-select screen when interacted with, by firing a global
 * event. It listens for Interact only while its current asset is a level-select tile. Each time an
 * asset is assigned it adds or drops that subscription, since pooled tiles are reused as other
 * types.
 */
using Isotope.Components.Managers;
using Isotope.Components.World;
using Isotope.Data.Assets;
using Isotope.Helpers;
using Isotope.Helpers.Enums;

namespace Isotope.Components.Tiling {

    public class LevelSelect : BaseComponent {
        // Event Handling

        private static int[] EventTypes = new int[] {
        Events.Tiles.SetTileAsset
    };

        /// <summary>
        /// Subscribed only for level-select tiles, so other tiles never fire OpenLevelSelect.
        /// </summary>
        private static int[] ActiveEventTypes = new int[] {
        Events.Tiles.Interact
    };

        public override void SubscribeEvents() {
            LocalEventManager.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data) {
            switch (eventName) {
                case Events.Tiles.SetTileAsset:
                    SetTileAsset(data as TileAsset);
                    break;
                case Events.Tiles.Interact:
                    EventManager.Global.Fire(Events.UI.OpenLevelSelect);
                    break;
            }
        }

        /// <summary>
        /// Runs on every asset assignment, so a tile switched away from level select stops reacting
        /// to Interact.
        /// </summary>
        protected void SetTileAsset(TileAsset tileAsset) {
            if (tileAsset.TileType == TileType.LevelSelect) {
                LocalEventManager.Subscribe(this, ActiveEventTypes);
            } else {
                LocalEventManager.Unsubscribe(this, ActiveEventTypes);
            }
        }
    }
}
