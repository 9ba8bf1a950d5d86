/*
 * Offers a shortcut to boss levels. Each button stands for one boss layout, is shown only once the
 * adventure top score reaches that level's threshold, and can be clicked only when the player has
 * enough gold. Choosing one switches to Adventure mode if needed, then fires events to deduct the
 * cost, start the game and retry at that level. The panel opens on UI.OpenLevelSelect and is
 * parked under UIHider while closed.
 */
using System.Collections.Generic;
using Isotope.Components.Managers;
using Isotope.Components.Tiling;
using Isotope.Data.Assets;
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Text;

namespace Isotope.Components.UI
{
	public class LevelSelectOverlay : BaseComponent
	{
		public static LevelSelectOverlay Instance { get; private set; }

		public GameObject ContainerObject;
		public List<GameObject> ButtonObjects;
		public GameObject CancelButtonObject;
		
		protected Transform ContainerParent;
		protected Transform ButtonParent;

		/// <summary>
		/// Captured in Start because Open reparents the buttons and then restores these positions.
		/// </summary>
		protected List<Vector2> ButtonPositions = new List<Vector2>(3);
		protected List<Button> ButtonsList = new List<Button>(3);
		/// <summary>
		/// The interactable buttons in order, then Cancel, which is always added, so the list is
		/// never empty once Open has run.
		/// </summary>
		protected List<Button> EnabledButtons = new List<Button>(4);
		protected Button CancelButton;
		
		public bool IsOpen { get; private set; }
		
		private static int[] EventTypes =
		{
			Events.UI.OpenLevelSelect
		};

		public override void SubscribeEvents()
		{
			EventManager.Global.Subscribe(this, EventTypes);
		}

		public override void OnEvent(int eventName, object data)
		{
			switch (eventName)
			{
				case Events.UI.OpenLevelSelect:
					Open();
					break;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			Instance = this;
			ContainerObject.SetActive(true);
			ContainerParent = ContainerObject.transform.parent;
			ContainerObject.transform.SetParent(UIHider.Instance.transform, false);
			CancelButton = CancelButtonObject.GetComponent<Button>();
			ButtonParent = CancelButton.transform.parent;
		}

		protected override void Start()
		{
			StringBuilder stringBuilder = new StringBuilder(20);

			for (var i = 0; i < ButtonObjects.Count; i++)
			{
				ButtonPositions.Add(((RectTransform)ButtonObjects[i].transform).anchoredPosition);
				ButtonsList.Add(ButtonObjects[i].GetComponent<Button>());

				// Buttons with no matching boss layout keep their label from the scene.
				if (i < TileManager.Instance.World.BossLayouts.Count)
				{
					WorldLayoutAsset asset = TileManager.Instance.World.BossLayouts[i];
					Text text = ButtonObjects[i].GetComponentInChildren<Text>();
					stringBuilder.Length = 0;
					stringBuilder.Append(asset.Boss.Character.Name);
					stringBuilder.Append(" ");
					stringBuilder.Append(CostForLevel(asset).ToString());
					stringBuilder.Append("©");
					// The label is the boss name, a space, the cost and a © mark.
					text.text = stringBuilder.ToString();
				}
			}
		}

		/// <summary>
		/// The cost scales with the level the boss starts at. With StartLevel 4, it is 5 ×
		/// ArtifactsPerLevel × RetryCostFactor, rounded to the nearest integer.
		/// </summary>
		private int CostForLevel(WorldLayoutAsset level)
		{
			return Mathf.RoundToInt((level.StartLevel + 1) * Constants.Tiles.ArtifactsPerLevel * Constants.Tiles.RetryCostFactor);
		}
		
		private void Open()
		{
			IsOpen = true;
			ContainerObject.transform.SetParent(ContainerParent, false);
			EnabledButtons.Clear();
			
			for (int i = 0; i < ButtonsList.Count; i++)
			{
				if (i < TileManager.Instance.World.BossLayouts.Count)
				{
					var asset = TileManager.Instance.World.BossLayouts[i];
					
					// The unlock threshold is (StartLevel + 1) × ArtifactsPerLevel, the same value
					// OnSelectLevel passes to Retry.
					if (SocialManager.Instance.TopScoreAdventure >= (asset.StartLevel + 1) * Constants.Tiles.ArtifactsPerLevel)
					{
						ButtonsList[i].transform.SetParent(ButtonParent, false);
						((RectTransform)ButtonsList[i].transform).anchoredPosition = ButtonPositions[i];
						var cost = CostForLevel(asset);
						// Buttons that are unlocked but unaffordable stay visible and disabled,
						// and are left out of navigation.
						ButtonsList[i].interactable = LocalDataHelper.Gold >= cost;

						if (ButtonsList[i].interactable)
							EnabledButtons.Add(ButtonsList[i]);
					}
					else
						ButtonsList[i].transform.SetParent(UIHider.Instance.transform, false);
				}
				else
					ButtonsList[i].transform.SetParent(UIHider.Instance.transform, false);
			}
			
			EnabledButtons.Add(CancelButton);

			if (UIHelper.IsTVPlatform)
			{
				// Links the enabled buttons into a loop: each goes down to the next and up to the
				// previous, wrapping at both ends. With A, B and Cancel, A goes up to Cancel and
				// Cancel goes down to A. With only Cancel, both links are null.
				for (int i = 0; i < EnabledButtons.Count; i++)
				{
					if (i == 0)
						EnabledButtons[i].navigation = new Navigation
						{
							mode = Navigation.Mode.Explicit,
							selectOnUp = EnabledButtons.Count > 1 ? EnabledButtons[EnabledButtons.Count - 1] : null,
							selectOnDown = EnabledButtons.Count > 1 ? EnabledButtons[i + 1] : null
						};
					else
						EnabledButtons[i].navigation = new Navigation
						{
							mode = Navigation.Mode.Explicit,
							selectOnUp = EnabledButtons[i - 1],
							selectOnDown = i == EnabledButtons.Count - 1 ? EnabledButtons[0] : EnabledButtons[i + 1]
						};
				}
				
				// Index 0 always exists because Cancel is always added.
				EnabledButtons[0].Select();
			}
		}

		private void Close()
		{
			IsOpen = false;
			ContainerObject.transform.SetParent(UIHider.Instance.transform, false);
			EventSystem.current.SetSelectedGameObject(null);
		}

		public void OnSelectLevel(int index)
		{
			// An out-of-range index is ignored and leaves the panel open. A known level without
			// enough gold just closes the panel.
			if (index < TileManager.Instance.World.BossLayouts.Count)
			{
				WorldLayoutAsset layoutAsset = TileManager.Instance.World.BossLayouts[index];
				int cost = CostForLevel(layoutAsset);

				if (LocalDataHelper.Gold >= cost)
				{
					// The mode is switched first, so it is Adventure when the events below fire.
					if (GameManager.Instance.GameMode != GameMode.Adventure)
						GameManager.Instance.ToggleGameMode();
				
					// Deduct coins
					EventManager.Global.Fire(Events.Game.ModifyGold, -1 * cost);

					// Start adventure
					EventManager.Global.Fire(Events.UI.SelectLevel);

					// Go to boss level
					EventManager.Global.Fire(Events.Game.Retry, (layoutAsset.StartLevel + 1) * Constants.Tiles.ArtifactsPerLevel);
				}
				
				Close();
			}
		}
		
		public void OnCancel()
		{
			// Fired before closing, so cancelling releases the player.
			EventManager.Global.Fire(Events.UI.CloseLevelSelect);
			Close();
		}
	}
}
