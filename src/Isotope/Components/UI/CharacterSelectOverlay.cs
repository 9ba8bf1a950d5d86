/*
 * Drives the character-select panel: it shows the highlighted character's name, offers Select for
 * owned characters or a priced Buy button for characters the store lists, and adds optional
 * Restore and Top Up buttons. Every show and hide is done by reparenting objects between Container
 * (or its remembered parent) and UIHider.Instance rather than by deactivating them. OnEvent
 * switches between the normal layout, a gift-reveal layout with win labels, and a purchase/restore
 * progress panel. The CharacterSelectionMode setter and UpdateNavigation keep focus and the TV
 * navigation links on whichever action button is currently shown.
 */
using Isotope.Components.Managers;
using Isotope.Components.Characters;
using Isotope.Data.Assets;
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Isotope.Components.UI
{
	public class CharacterSelectOverlay : BaseComponent
	{
		public static CharacterSelectOverlay Instance { get; private set; }

		public GameObject Container;
		public GameObject NameLabel;
		public GameObject WinLabel;
		public GameObject WinNameLabel;
		public GameObject SelectButtonObject;
		public GameObject BuyButtonObject;
		public GameObject CloseButton;
		public GameObject PurchasingObject;
		public GameObject PurchasingTextObject;
		public GameObject RestoreObject;
		public GameObject TopUpObject;
		
		protected Transform ContainerParent;

		protected Button SelectButton;
		protected Button BuyButton;
		protected Button RestoreButton;
		protected Button TopUpButton;
		protected Text PurchasingText;
		protected TextButton BuyTextButton;
		protected Text NameText;
		protected Text WinNameText;
		/// <summary>
		/// When true, the progress panel can be dismissed by a tap, Submit or Menu. Only a failure
		/// sets it, and HidePurchasing clears it.
		/// </summary>
		protected bool PurchasingInteractable;
		protected bool Purchasing;
		/// <summary>
		/// The object that had focus when the progress panel opened, reselected when the panel
		/// closes.
		/// </summary>
		protected GameObject LastSelectedObject;
		
		private static int[] EventTypes =
		{
			Events.UI.HighlightCharacter,
			Events.UI.ShowCharacterSelect,
			Events.UI.HideCharacterSelect,
			Events.Gift.Reveal,
			Events.Gift.RevealFinish,
			Events.IAP.StartPurchase,
			Events.IAP.CompletePurchase,
			Events.IAP.FailPurchase,
			Events.IAP.StartRestore,
			Events.IAP.FailRestore,
			Events.IAP.CompleteRestore,
			Events.Keys.Menu,
			Events.Keys.Submit
		};

		/// <summary>
		/// True only while Select or Buy has focus, so focus on Restore, Top Up, the progress panel
		/// or nothing reads as false.
		/// </summary>
		public bool CanScroll { get { return EventSystem.current.currentSelectedGameObject == SelectButtonObject || EventSystem.current.currentSelectedGameObject == BuyButtonObject; } }

		private CharacterSelectionMode _characterSelectionMode;
		/// <summary>
		/// Setting a mode shows and focuses at most one action button and parks the other; None
		/// parks both. For example, Buy parks Select, moves Buy into Container and selects it.
		/// </summary>
		protected CharacterSelectionMode CharacterSelectionMode
		{
			get { return _characterSelectionMode; }
			set
			{
				_characterSelectionMode = value;

				if (_characterSelectionMode == CharacterSelectionMode.Select)
				{
					SelectButtonObject.transform.SetParent(Container.transform, false);
					SelectButton.Select();
				}
				else
					SelectButtonObject.transform.SetParent(UIHider.Instance.transform, false);

				if (_characterSelectionMode == CharacterSelectionMode.Buy)
				{
					BuyButtonObject.transform.SetParent(Container.transform, false);
					BuyButton.Select();
				}
				else
					BuyButtonObject.transform.SetParent(UIHider.Instance.transform, false);
			}
		}

		/// <summary>
		/// True only in the Windows editor and the iPhone player; every other platform hides
		/// Restore.
		/// </summary>
		protected bool RestoreAvailable
		{
			get
			{
				switch (Application.platform)
				{
					case RuntimePlatform.WindowsEditor:
					case RuntimePlatform.IPhonePlayer:
						return true;
					default:
						return false;
				}
			}
		}

		/// <summary>
		/// Needs UIHider.Instance and EventSystem.current to exist already. Container is activated
		/// and its original parent is stored before it is parked, so later events can put it back.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			Instance = this;

			BuyTextButton = BuyButtonObject.GetComponent<TextButton>();
			NameText = NameLabel.GetComponent<Text>();
			WinNameText = WinNameLabel.GetComponent<Text>();
			PurchasingText = PurchasingTextObject.GetComponent<Text>();
			SelectButton = SelectButtonObject.GetComponent<Button>();
			BuyButton = BuyButtonObject.GetComponent<Button>();
			RestoreButton = RestoreObject.GetComponent<Button>();
			TopUpButton = TopUpObject.GetComponent<Button>();

			Container.SetActive(true);
			ContainerParent = Container.transform.parent;
			// The panel is activated once here and afterwards only reparented. HidePurchasing also
			// resets the purchase flags and the navigation state.
			PurchasingObject.SetActive(true);
			HidePurchasing();
			Container.transform.SetParent(UIHider.Instance.transform, false);
		}

		public override void SubscribeEvents()
		{
			EventManager.Global.Subscribe(this, EventTypes);
		}

		/// <summary>
		/// Tap handler for the progress panel, ignored while a purchase or restore is still in
		/// flight.
		/// </summary>
		public void TapPurchasing()
		{
			if (PurchasingInteractable)
			{
				HidePurchasing();
			}
		}

		public override void OnEvent(int eventName, object data)
		{
			switch (eventName)
			{
				case Events.UI.HighlightCharacter:
					HighlightCharacter(data as CharacterAsset);
					break;
				// Reuses Container for the gift reveal: the win labels go in, while the name,
				// Select, Close, Restore and Top Up are parked.
				case Events.Gift.Reveal:
					Container.transform.SetParent(ContainerParent, false);
					WinLabel.transform.SetParent(Container.transform, false);
					WinNameLabel.transform.SetParent(Container.transform, false);
					NameLabel.transform.SetParent(UIHider.Instance.transform, false);
					SelectButtonObject.transform.SetParent(UIHider.Instance.transform, false);
					CloseButton.transform.SetParent(UIHider.Instance.transform, false);
					RestoreObject.transform.SetParent(UIHider.Instance.transform, false);
					TopUpObject.transform.SetParent(UIHider.Instance.transform, false);
					break;
				// Restores the normal layout and rechecks Restore and Top Up every time the panel
				// opens.
				case Events.UI.ShowCharacterSelect:
					Container.transform.SetParent(ContainerParent, false);
					WinLabel.transform.SetParent(UIHider.Instance.transform, false);
					WinNameLabel.transform.SetParent(UIHider.Instance.transform, false);
					NameLabel.transform.SetParent(Container.transform, false);
					SelectButtonObject.transform.SetParent(Container.transform, false);
					CloseButton.transform.SetParent(Container.transform, false);
					ShowRestoreIfAvailable();
					ShowTopUpIfAvailable();
					break;
				case Events.UI.HideCharacterSelect:
				case Events.Gift.RevealFinish:
					Container.transform.SetParent(UIHider.Instance.transform, false);
					// Clearing focus keeps a parked button from staying selected.
					EventSystem.current.SetSelectedGameObject(null);
					break;
				// The panel opens non-dismissable; only a completion event or a failure handled
				// below lets it close.
				case Events.IAP.StartPurchase:
					PurchasingInteractable = false;
					ShowPurchasing();
					PurchasingText.text = "Purchasing...";
					break;
				case Events.IAP.CompletePurchase:
				case Events.IAP.CompleteRestore:
					HidePurchasing();
					break;
				case Events.IAP.FailPurchase:
					FailPurchase((PurchaseFailureReason)data);
					break;
				case Events.IAP.StartRestore:
					PurchasingInteractable = false;
					ShowPurchasing();
					PurchasingText.text = "Restoring...";
					break;
				// Depends on StartRestore having shown the panel. This only changes its text
				// and makes it dismissable.
				case Events.IAP.FailRestore:
					PurchasingText.text = "Restore failed :(\n\nPlease try again";
					PurchasingInteractable = true;
					break;
				case Events.Keys.Submit:
					if (PurchasingInteractable)
						HidePurchasing();
					break;
				// Menu first dismisses a dismissable progress panel. Otherwise it closes character
				// select, but only when the top-up overlay is not showing and the game is in the
				// CharacterSelect phase.
				case Events.Keys.Menu:
					if (PurchasingInteractable)
						HidePurchasing();
					else if (!TopUpOverlay.Instance.IsShowing && GameManager.Instance.GamePhase == GamePhase.CharacterSelect)
						CharacterManager.Instance.Close();
					break;
			}
		}
		
		/// <summary>
		/// Saves focus before anything changes it, and turns off navigation events so directional
		/// input cannot move focus to the buttons behind the panel.
		/// </summary>
		protected void ShowPurchasing()
		{
			PurchasingObject.transform.SetParent(Container.transform, false);
			Purchasing = true;
			LastSelectedObject = EventSystem.current.currentSelectedGameObject;
			EventSystem.current.sendNavigationEvents = false;
		}

		/// <summary>
		/// Always resets PurchasingInteractable, so a later Submit or Menu does not try to hide the
		/// panel again. Restores navigation and the focus saved by ShowPurchasing.
		/// </summary>
		protected void HidePurchasing()
		{
			PurchasingObject.transform.SetParent(UIHider.Instance.transform, false);
			Purchasing = false;
			PurchasingInteractable = false;
			EventSystem.current.sendNavigationEvents = true;
			EventSystem.current.SetSelectedGameObject(LastSelectedObject);
		}

		/// <summary>
		/// ExistingPurchasePending leaves the panel with its current text and still
		/// non-dismissable. Every other reason shows a retry message and lets the player dismiss
		/// the panel.
		/// </summary>
		protected void FailPurchase(PurchaseFailureReason reason)
		{
			switch (reason)
			{
				case PurchaseFailureReason.ExistingPurchasePending:
					break;
				default:
					PurchasingText.text = "Purchasing failed :(\n\nPlease try again";
					PurchasingInteractable = true;
					break;
			}
		}

		protected void ShowRestoreIfAvailable()
		{
			if (RestoreAvailable)
				RestoreObject.transform.SetParent(Container.transform, false);
			else
				RestoreObject.transform.SetParent(UIHider.Instance.transform, false);
		}

		/// <summary>
		/// When Top Up is ready, Select and Buy get explicit navigation whose up link goes to Top
		/// Up; otherwise their navigation is left as it was.
		/// </summary>
		protected void ShowTopUpIfAvailable()
		{
			if (TopUpOverlay.Instance.IsReady)
			{
				TopUpObject.transform.SetParent(Container.transform, false);
				SelectButton.navigation = BuyButton.navigation = new Navigation { mode = Navigation.Mode.Explicit, selectOnUp = TopUpButton };
			}
			else
				TopUpObject.transform.SetParent(UIHider.Instance.transform, false);
		}
		
		/// <summary>
		/// Only on TV platforms. Up from Select or Buy goes to Top Up if it is ready, else to
		/// Restore if available, else nowhere. Down from Restore or Top Up goes to the action
		/// button the mode shows. For example, with Top Up not ready, Restore available and mode
		/// Buy, Buy goes up to Restore, Restore goes down to Buy, and Restore has no right link.
		/// </summary>
		protected void UpdateNavigation()
		{
			if (UIHelper.IsTVPlatform)
			{
				SelectButton.navigation = BuyButton.navigation = new Navigation
				{
					mode = Navigation.Mode.Explicit,
					selectOnUp = TopUpOverlay.Instance.IsReady ? TopUpButton : RestoreAvailable ? RestoreButton : null
				};
				RestoreButton.navigation = new Navigation
				{
					mode = Navigation.Mode.Explicit,
					selectOnDown = CharacterSelectionMode == CharacterSelectionMode.Select ? SelectButton : CharacterSelectionMode == CharacterSelectionMode.Buy ? BuyButton : null,
					selectOnRight = TopUpOverlay.Instance.IsReady ? TopUpButton : null
				};
				TopUpButton.navigation = new Navigation
				{
					mode = Navigation.Mode.Explicit,
					selectOnDown = CharacterSelectionMode == CharacterSelectionMode.Select ? SelectButton : CharacterSelectionMode == CharacterSelectionMode.Buy ? BuyButton : null,
					selectOnLeft = RestoreAvailable ? RestoreButton : null
				};
			}
		}
		
		/// <summary>
		/// Expects a non-null asset. Owned characters get Select mode; for the others, Select is
		/// parked and the Buy button tries to show a price.
		/// </summary>
		protected void HighlightCharacter(CharacterAsset characterAsset)
		{
			NameText.text = characterAsset.Name;
			WinNameText.text = characterAsset.Name + "!";

			if (LocalDataHelper.OwnsCharacter(characterAsset.Key))
				CharacterSelectionMode = CharacterSelectionMode.Select;
			else
			{
				SelectButtonObject.transform.SetParent(UIHider.Instance.transform, false);
				BuyTextButton.Text.text = "Buy";

				// With no store controller, the mode and the Buy button's placement stay as they
				// were.
				if (CharacterManager.Instance.PurchaseManager.StoreController != null)
				{
					BuyButtonObject.transform.SetParent(Container.transform, false);
					// Setting None parks Buy again right after it was moved in, so Buy stays
					// visible only if the lookup below finds the character's key.
					CharacterSelectionMode = CharacterSelectionMode.None;
					Product product = CharacterManager.Instance.PurchaseManager.StoreController.products.WithID(characterAsset.Key);

					if (product != null)
					{
						CharacterSelectionMode = CharacterSelectionMode.Buy;

						// Uses the store's localized price when there is one, otherwise the fixed
						// fallback label.
						if (product.metadata != null && product.metadata.localizedPriceString != null)
							BuyTextButton.Text.text = product.metadata.localizedPriceString;
						else
							BuyTextButton.Text.text = "$0.99";
					}
				}
			}

			// Runs after the mode is settled, so the TV navigation targets the button now shown.
			UpdateNavigation();
		}
	}
}
