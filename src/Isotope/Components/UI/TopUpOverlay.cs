/*
 * Runs the coin top-up panel as a static singleton. Awake parks its container under UIHider, and
 * Open and Close move it into and out of view while passing focus between the first product button
 * and the top-up button. UpdateTopUp fills the product buttons from the store once the store
 * controller exists, pairing TopUpObjects with ConsumableAssets by index. A completed purchase of
 * a ConsumableAsset refreshes the coin label.
 */
using System.Collections.Generic;
using Isotope.Components.Characters;
using Isotope.Components.Managers;
using Isotope.Data.Assets;
using Isotope.Helpers;
using UnityEngine;
using UnityEngine.UI;

namespace Isotope.Components.UI
{
    public class TopUpOverlay : BaseComponent
    {
        #region Constants

        private static readonly int[] EventTypes =
        {
            Events.IAP.CompletePurchase
        };
        #endregion

        #region Properties
        /// <summary>
        /// Set in Awake, so the last instance to wake is the one stored.
        /// </summary>
        public static TopUpOverlay Instance { get; private set; }

        /// <summary>
        /// Becomes true once at least one product button has been wired; after that, UpdateTopUp
        /// returns at once.
        /// </summary>
        public bool IsReady { get; private set; }

        public bool IsShowing { get; private set; }
        #endregion

        #region Unity Members
        public List<GameObject> TopUpObjects;
        public GameObject TopUpButtonObject;
        public GameObject CoinsObject;
        public GameObject ContainerObject;
        #endregion

        #region Protected Members
        protected Transform ContainerParent;
        protected Text CoinsText;
        protected Button FirstButton;
        protected Button TopUpButton;
        #endregion

        #region BaseComponent Overrides
        public override void SubscribeEvents()
        {
            EventManager.Global.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.IAP.CompletePurchase:
                    // Payloads of any other type leave the coin label unchanged.
                    if (data is ConsumableAsset)
                    {
                        UpdateCoins();
                    }
                    break;
            }
        }
        #endregion

        #region Unity Callbacks
        protected override void Awake()
        {
            base.Awake();
            Instance = this;

            ContainerObject.SetActive(true);
            ContainerParent = ContainerObject.transform.parent;
            ContainerObject.transform.SetParent(UIHider.Instance.transform, false);
            CoinsText = CoinsObject.GetComponent<Text>();

            FirstButton = TopUpObjects[0].GetComponentInChildren<Button>(true);
            TopUpButton = TopUpButtonObject.GetComponent<Button>();
        }
        #endregion

        #region Instance Methods
        public void Open()
        {
            UpdateCoins();
            ContainerObject.transform.SetParent(ContainerParent, false);
            FirstButton.Select();
            IsShowing = true;
        }

        public void Close()
        {
            ContainerObject.transform.SetParent(UIHider.Instance.transform, false);
            TopUpButton.Select();
            IsShowing = false;
        }

        /// <summary>
        /// Returns while the store controller is null, so it can be called repeatedly until
        /// products load. Missing or unavailable products are skipped, and their buttons get no
        /// listener or price. Because IsReady stops later calls, products that were unavailable on
        /// the wiring call stay unwired.
        /// </summary>
        public void UpdateTopUp()
        {
            if (IsReady ||
                CharacterManager.Instance.PurchaseManager.StoreController == null)
            {
                return;
            }

            for (int i = 0;
                i < CharacterManager.Instance.ConsumableAssets.Count;
                ++i)
            {
                ConsumableAsset consumable = CharacterManager.Instance.ConsumableAssets[i];
                var product = CharacterManager.Instance.PurchaseManager.StoreController.products.WithID(consumable.Key);

                if (product == null || !product.availableToPurchase)
                {
                    continue;
                }

                // TopUpObjects needs at least as many entries as ConsumableAssets, with entry i
                // paired to asset i.
                GameObject obj = TopUpObjects[i];
                Button button = obj.GetComponentInChildren<Button>();
                // consumable is declared inside the loop body, so each listener captures its own
                // asset rather than the last one.
                button.onClick.AddListener(
                    delegate
                    {
                        CharacterManager.Instance.PurchaseConsumable(
                            consumable);
                    });

                Text buttonText = button.GetComponentInChildren<Text>();
                // The price text comes from the store's localized string, not from the asset.
                buttonText.text = product.metadata.localizedPriceString;

                IsReady = true;
            }
        }

        protected void UpdateCoins()
        {
            // Shows the saved gold amount followed by the coin sign.
            CoinsText.text = string.Concat(LocalDataHelper.Gold, "©");
        }
        #endregion
    }
}
