using System.Collections.Generic;
using Isotope.Components.Cameras;
using Isotope.Components.Characters;
using Isotope.Components.Managers;
using Isotope.Components.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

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
                UnityPurchasing.SetPrice(price.Key, price.Value);
            }
            Prefabs.Characters(parts.Prefabs, parts.Poolables);

            SceneBuilder.Add<AchievementManager>(parts.Scene.Root("AchievementManager"), achievements =>
            {
                achievements.AchievementMappings = GameAssets.AchievementMappings;
                achievements.StoneBoss = GameAssets.Boss;
            });

            // Cards stand one unit apart along x from CharacterManager, at the origin; the panner's x
            // is the index of the card its camera looks at.
            var panner = SceneBuilder.Add<CharacterSelectPanner>(parts.Scene.Root("CharacterSelectPanner"));
            var camera = SceneBuilder.Child(panner.gameObject, "CharacterSelectCamera");
            camera.transform.localPosition = new Vector3(0f, 0.5f, -20f);
            SceneBuilder.Add<Camera>(camera, c =>
            {
                c.fieldOfView = 10f;
                c.enabled = false;
            });
            SceneBuilder.Add<CharacterSelectCamera>(camera);

            var overlay = SceneBuilder.Child(parts.Canvas, "CharacterSelectOverlay", true);
            var container = SceneBuilder.Child(overlay, "CharacterSelect", true);
            container.SetActive(false);
            var purchasing = Button(container, "Purchasing", string.Empty, () => CharacterSelectOverlay.Instance.TapPurchasing());
            purchasing.SetActive(false);
            var buy = Button(container, "Buy", "Buy", panner.BuyCharacter);
            SceneBuilder.Add<TextButton>(buy, b =>
            {
                b.TextNormalColor = b.TextPressedColor = b.TextToggledColor = b.TextToggledPressedColor = Color.white;
                b.TextDisabledColor = new Color(0.5f, 0.5f, 0.5f);
                b.TextPressedScale = 0.9f;
            });
            var topUp = Button(container, "TopUp", "+©", () => TopUpOverlay.Instance.Open());
            SceneBuilder.Add<CharacterSelectOverlay>(overlay, o =>
            {
                o.Container = container;
                o.NameLabel = Label(container, "CharacterName", string.Empty);
                o.WinLabel = Label(container, "GiftWon", "You got");
                o.WinNameLabel = Label(container, "GiftCharacter", string.Empty);
                o.SelectButtonObject = Button(container, "Select", "Select", panner.SelectCharacter);
                o.BuyButtonObject = buy;
                o.CloseButton = Button(container, "ClosePicker", "Close", () => CharacterManager.Instance.Close());
                o.PurchasingObject = purchasing;
                o.PurchasingTextObject = purchasing.transform.GetChild(0).gameObject;
                o.RestoreObject = Button(container, "Restore", "Restore", () => CharacterManager.Instance.RestorePurchases());
                o.TopUpObject = topUp;
            });

            var shop = SceneBuilder.Child(parts.Canvas, "TopUpOverlay", true);
            var shopContainer = SceneBuilder.Child(shop, "TopUpShop", true);
            shopContainer.SetActive(false);
            var packs = new List<GameObject>();
            foreach (var pack in GameAssets.CoinPacks)
            {
                var item = SceneBuilder.Child(shopContainer, "Pack" + pack.CoinAmount, true);
                Label(item, "Pack" + pack.CoinAmount, pack.CoinAmount + "©");
                Button(item, pack.Key, string.Empty, null);
                packs.Add(item);
            }
            Button(shopContainer, "CloseTopUp", "Close", () => TopUpOverlay.Instance.Close());
            SceneBuilder.Add<TopUpOverlay>(shop, o =>
            {
                o.TopUpObjects = packs;
                o.TopUpButtonObject = topUp;
                o.CoinsObject = Label(shopContainer, "Coins", "0©");
                o.ContainerObject = shopContainer;
            });
        }

        /// <summary>A button with its label, a Text of the same name; click runs on a click.</summary>
        private static GameObject Button(GameObject parent, string name, string text, UnityAction click)
        {
            var button = SceneBuilder.Child(parent, name, true);
            SceneBuilder.Add<Image>(button);
            SceneBuilder.Add<Button>(button, b =>
            {
                if (click != null)
                {
                    b.onClick.AddListener(click);
                }
            });
            Label(button, name, text);
            return button;
        }
    }
}
