/*
 * Shows or hides the in-game score, coin and button containers and the game-mode button by
 * reparenting them between their remembered parents and UIHider as menu, gift and game events
 * arrive. The score stays hidden from Awake until a game starts or continues. The mode button's
 * label follows GameManager's current mode.
 */
using Isotope.Components.Managers;
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace Isotope.Components.UI
{
	public class GameOverlay : BaseComponent
	{
		public GameObject ScoreContainer;
		public GameObject CoinContainer;
		public GameObject ButtonContainer;
		public GameObject ModeButtonObject;

		private Transform ScoreParent;
		private Transform CoinParent;
		private Transform ButtonParent;
		private Transform ModeButtonParent;

		private Text ModeButtonText;
		
		private static int[] EventTypes =
		{
			Events.UI.ShowCharacterSelect,
			Events.UI.HideCharacterSelect,
			Events.Gift.Reveal,
			Events.Gift.RevealFinish,
			Events.Game.Start,
			Events.Game.Continue,
			Events.Game.Home,
			Events.Game.ChangeGameMode
		};
		
		protected override void Awake()
		{
			base.Awake();
			// Each parent is captured before anything is moved, so the restore cases in OnEvent
			// put objects back where the scene placed them.
			ScoreParent = ScoreContainer.transform.parent;
			ScoreContainer.transform.SetParent(UIHider.Instance.transform, false);
			CoinParent = CoinContainer.transform.parent;
			ButtonParent = ButtonContainer.transform.parent;
			ModeButtonParent = ModeButtonObject.transform.parent;
			ModeButtonText = ModeButtonObject.GetComponentInChildren<Text>(true);

			if (Application.platform == RuntimePlatform.tvOS)
			{
				// The Vector3 converts to the Vector2 sizeDelta, and its z is dropped.
				ModeButtonObject.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(380f, 80f);
			}
		}

		protected override void Start()
		{
			base.Start();
			// Sets the first label, which needs GameManager.Instance to be set by the time Start
			// runs.
			UpdateGameMode();
		}

		public override void SubscribeEvents()
		{
			EventManager.Global.Subscribe(this, EventTypes);
		}

		public override void OnEvent(int eventName, object data)
		{
			switch (eventName)
			{
				case Events.UI.ShowCharacterSelect:
					ButtonContainer.transform.SetParent(UIHider.Instance.transform, false);
					CoinContainer.transform.SetParent(UIHider.Instance.transform, false);
					break;
				case Events.Gift.Reveal:
					ButtonContainer.transform.SetParent(UIHider.Instance.transform, false);
					CoinContainer.transform.SetParent(UIHider.Instance.transform, false);
					break;
				case Events.Gift.RevealFinish:
				case Events.UI.HideCharacterSelect:
					ButtonContainer.transform.SetParent(ButtonParent, false);
					CoinContainer.transform.SetParent(CoinParent, false);
					break;
				// Returning home swaps the score for the mode button and refreshes the button's
				// label.
				case Events.Game.Home:
					ScoreContainer.transform.SetParent(UIHider.Instance.transform, false);
					ModeButtonObject.transform.SetParent(ModeButtonParent, false);
					UpdateGameMode();
					break;
				case Events.Game.Start:
				case Events.Game.Continue:
					ScoreContainer.transform.SetParent(ScoreParent, false);
					ModeButtonObject.transform.SetParent(UIHider.Instance.transform, false);
					break;
				case Events.Game.ChangeGameMode:
					UpdateGameMode();
					break;
			}
		}

		/// <summary>
		/// Any mode other than Adventure reads as Challenge; on tvOS a suffix is added to either
		/// label.
		/// </summary>
		private void UpdateGameMode()
		{
			if (Application.platform != RuntimePlatform.tvOS)
				ModeButtonText.text = GameManager.Instance.GameMode == GameMode.Adventure ? "Adventure" : "Challenge";
			else
				ModeButtonText.text = GameManager.Instance.GameMode == GameMode.Adventure ? "Adventure ►/װ" : "Challenge ►/װ";
		}
	}
}
