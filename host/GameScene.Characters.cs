/*
 * Builds the scene objects for buying and picking characters. It hands the store its display
 * prices, fills the achievement manager from the shared asset data and sets up the picker's
 * panning camera. It then builds two canvas overlays, the picker and the coin shop, each hidden
 * until opened. Buttons whose handlers go through an Instance property look up the manager when
 * tapped, not when built. The top-up button is shared: the picker shows it, and the shop's overlay
 * also holds it.
 */
using System.Collections.Generic;
using Isotope.Components.Cameras;
using Isotope.Components.Characters;
using Isotope.Components.Managers;
using Isotope.Components.UI;
using UnityEngine;
using UnityEngine.Purchasing;

namespace IsotopeHost
{
    public static partial class GameScene
    {
        /// <summary>
        /// The character picker with its camera and panner, the coin shop, the store's prices,
        /// achievements and the pooled character cards and ghosts. The House, Gift, Leaderboard and
        /// Achievements tiles and SocialManager are already in the scene.
        /// </summary>
        static partial void AddCharacters(SceneParts parts)
        {
            foreach (var price in GameAssets.Prices)
            {
                // Only products that are sold are listed, so redshadow gets no price.
                UnityPurchasing.SetPrice(price.Key, price.Value);
            }
            Prefabs.Characters(parts.Prefabs, parts.Poolables);

            SceneBuilder.Add<AchievementManager>(parts.Scene.Root("AchievementManager"), achievements =>
            {
                achievements.AchievementMappings = GameAssets.AchievementMappings;
                // This is the first boss, the Stone Golem of the level-4 arena; the two arena
                // bosses added later are not passed here.
                achievements.StoneBoss = GameAssets.Boss;
            });

            // Cards stand one unit apart along x from CharacterManager, at the origin; the panner's x
            // is the index of the card its camera looks at.
            var panner = SceneBuilder.Add<CharacterSelectPanner>(parts.Scene.Root("CharacterSelectPanner"));
            var camera = SceneBuilder.Child(panner.gameObject, "CharacterSelectCamera");
            // With a 10° field of view from 20 units back, the frame is about 2 × 20 × tan 5° ≈
            // 3.5 units tall at that distance, a narrow view around the card the panner points at.
            camera.transform.localPosition = new Vector3(0f, 0.5f, -20f);
            SceneBuilder.Add<Camera>(camera, c =>
            {
                c.fieldOfView = 10f;
                // It starts disabled, so it does not render alongside the main camera from the
                // first frame.
                c.enabled = false;
            });
            SceneBuilder.Add<CharacterSelectCamera>(camera);

            var overlay = SceneBuilder.Child(parts.Canvas, "CharacterSelectOverlay", true);
            var container = SceneBuilder.Child(overlay, "CharacterSelect", true);
            // The picker starts hidden.
            container.SetActive(false);
            var purchasing = TextButton(container, "Purchasing", () => CharacterSelectOverlay.Instance.TapPurchasing(), string.Empty);
            purchasing.SetActive(false);
            var buy = TextButton(container, "Buy", panner.BuyCharacter, restyled: true);
            var topUp = TextButton(container, "TopUp", () => TopUpOverlay.Instance.Open(), "+©");
            SceneBuilder.Add<CharacterSelectOverlay>(overlay, o =>
            {
                o.Container = container;
                o.NameLabel = Label(container, "CharacterName", string.Empty);
                o.WinLabel = Label(container, "GiftWon", "You got");
                o.WinNameLabel = Label(container, "GiftCharacter", string.Empty);
                o.SelectButtonObject = TextButton(container, "Select", panner.SelectCharacter);
                o.BuyButtonObject = buy;
                o.CloseButton = TextButton(container, "ClosePicker", () => CharacterManager.Instance.Close(), "Close");
                o.PurchasingObject = purchasing;
                // One object serves as both the purchasing button and its text.
                o.PurchasingTextObject = purchasing;
                o.RestoreObject = TextButton(container, "Restore", () => CharacterManager.Instance.RestorePurchases());
                o.TopUpObject = topUp;
            });

            var shop = SceneBuilder.Child(parts.Canvas, "TopUpOverlay", true);
            var shopContainer = SceneBuilder.Child(shop, "TopUpShop", true);
            shopContainer.SetActive(false);
            var packs = new List<GameObject>();
            foreach (var pack in GameAssets.CoinPacks)
            {
                // For the 1500 pack this gives an item named Pack1500, labelled 1500©, holding a
                // button named coins1500, the same id the store was given a price for above.
                var item = SceneBuilder.Child(shopContainer, "Pack" + pack.CoinAmount, true);
                Label(item, "Pack" + pack.CoinAmount, pack.CoinAmount + "©");
                TextButton(item, pack.Key, null, string.Empty);
                packs.Add(item);
            }
            TextButton(shopContainer, "CloseTopUp", () => TopUpOverlay.Instance.Close(), "Close");
            SceneBuilder.Add<TopUpOverlay>(shop, o =>
            {
                o.TopUpObjects = packs;
                o.TopUpButtonObject = topUp;
                // Made inside the initializer, so this label is added under the shop after the
                // Close button.
                o.CoinsObject = Label(shopContainer, "Coins", "0©");
                o.ContainerObject = shopContainer;
            });
        }
    }
}
