/*
 * Wraps Unity IAP. InitializePurchases registers each character, except one excluded key, as a
 * non-consumable product and each consumable asset as a consumable, using the same id for both
 * stores, and then passes itself to UnityPurchasing as the listener. Until OnInitialized stores
 * the controller and the extension provider, the purchase and restore methods return without doing
 * anything. Outcomes are reported through numeric global events. ProcessPurchase grants characters
 * locally, sends coin amounts for consumables, and completes every purchase immediately.
 */
using Isotope.Components.Characters;
using Isotope.Components.UI;
using Isotope.Data.Assets;
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace Isotope.Components.Managers
{
	public class PurchaseManager : IStoreListener
	{
		public IStoreController StoreController { get; protected set; }
		public IExtensionProvider ExtensionProvider { get; protected set; }
		/// <summary>
		/// Set when a purchase is started through this class and cleared on success or failure.
		/// ProcessPurchase uses it so that the character-select events fire only for a purchase
		/// started here, not for one delivered without such a call.
		/// </summary>
		protected bool Purchasing;

		#region Restore

		public void RestorePurchases()
		{
			if (this.ExtensionProvider == null)
			{
				return;
			}

			// Restoring goes ahead only when the Apple extension is available. The result arrives
			// later in OnTransactionsRestored.
			IAppleExtensions appleExtensions = this.ExtensionProvider.GetExtension<IAppleExtensions>();

			if (appleExtensions != null)
			{
				EventManager.Global.Fire(73004);
				appleExtensions.RestoreTransactions(OnTransactionsRestored);
			}
		}

		#endregion

		#region Buy

		public void PurchaseConsumable(ConsumableAsset consumable)
		{
			if (this.StoreController != null)
			{
				EventManager.Global.Fire(73001, consumable);
				this.Purchasing = true;
				this.StoreController.InitiatePurchase(consumable.Key);
			}
		}

		public void PurchaseCharacter(CharacterAsset characterAsset)
		{
			// An already owned character is not bought again, and no event is fired in that case.
			if (!CharacterManager.Instance.CharacterPurchased(characterAsset))
			{
				if (this.StoreController != null)
				{
					EventManager.Global.Fire(73001, characterAsset);
					Purchasing = true;
					this.StoreController.InitiatePurchase(characterAsset.Key);
				}
			}
		}

		#endregion 

		public void InitializePurchases()
		{
			var module = StandardPurchasingModule.Instance();

			// Players on platforms other than Android and iOS get the fake store UI in its
			// standard-user mode.
			switch (Application.platform)
			{
			case RuntimePlatform.Android:
			case RuntimePlatform.IPhonePlayer:
				break;
			default:
				module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
				break;
			}

			var builder = ConfigurationBuilder.Instance(module);

			builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

			for (int i = 0; i < CharacterManager.Instance.CharacterAssets.Count; i++)
			{
				CharacterAsset character = CharacterManager.Instance.CharacterAssets[i];

				// This key is left out of the catalog, so that character cannot be bought through
				// the store.
				if (character.Key == "redshadow")
				{
					continue;
				}

				builder.AddProduct(character.Key, ProductType.NonConsumable, new IDs
				{
					{ character.Key, GooglePlay.Name },
					{ character.Key, AppleAppStore.Name },
				});
			}

			for (int i = 0; i < CharacterManager.Instance.ConsumableAssets.Count; i++)
			{
				ConsumableAsset consumable = CharacterManager.Instance.ConsumableAssets[i];
				
				builder.AddProduct(consumable.Key, ProductType.Consumable, new IDs
				{
					{ consumable.Key, GooglePlay.Name },
					{ consumable.Key, AppleAppStore.Name },
				});
			}

			UnityPurchasing.Initialize(this, builder);
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{
		}

		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			this.StoreController = controller;
			this.ExtensionProvider = extensions;

			if (TopUpOverlay.Instance)
			{
				TopUpOverlay.Instance.UpdateTopUp();
			}
		}
		
		public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
		{
			EventManager.Global.Fire(73003, p);
			this.Purchasing = false;
		}
		
		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
		{
			// The product id is matched against both catalogs. An id found in neither grants
			// nothing, but the purchase is still completed.
			CharacterAsset character = CharacterManager.Instance.CharacterAssets.QFind(c => c.Key == e.purchasedProduct.definition.id);

			if (character != null)
			{
				LocalDataHelper.OwnCharacter(character.Key);

				// The character is recorded as owned in every case. The UI events fire only during
				// character select, and only for a purchase started in this session.
				if(GameManager.Instance.GamePhase == GamePhase.CharacterSelect && this.Purchasing)
				{
					EventManager.Global.Fire(80009, character);
					EventManager.Global.Fire(73002, character);
				}
			}

			ConsumableAsset consumable = CharacterManager.Instance.ConsumableAssets.QFind(c => c.Key == e.purchasedProduct.definition.id);

			if (consumable != null)
			{
				EventManager.Global.Fire(10008, consumable.CoinAmount);
				EventManager.Global.Fire(73002, consumable);
			}

			this.Purchasing = false;

			// Returning Complete tells the store the purchase is finished. Ownership and coin
			// events have already been handled above.
			return PurchaseProcessingResult.Complete;
		}

		private void OnTransactionsRestored(bool success)
		{
			if (success)
			{
				EventManager.Global.Fire(73006);
			}
			else
			{
				EventManager.Global.Fire(73005);
			}
		}

	}
}
