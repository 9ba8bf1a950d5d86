/*
 * Drives in-game video recording with the Everyplay library, along with the overlay that holds its
 * buttons. Start builds the menu for the platform and hooks library callbacks that keep the
 * face-cam button's toggle in step with the running session. Global events move the overlay on or
 * off screen. At game start they begin recording when recording is ready and auto-record is
 * enabled. When the summary finishes they stop recording and attach character and score metadata.
 * The public On methods at the end are button handlers for face cam, the video feed and sharing.
 */
using Isotope.Components.UI;
using Isotope.Helpers;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine;

namespace Isotope.Components.Managers
{
	public class RecordingManager : Overlay
	{
		public GameObject OverlayObject;
		public GameObject VideosObject;
		public GameObject FaceCamObject;
		public float BaseOffset;
		public float Offset;

		/// <summary>
		/// Set from the library's ready callback. It stays false until then, so AutoRecord is false
		/// and GameStart does not record.
		/// </summary>
		protected bool ReadyForRecording;
		protected bool FaceCamAllowed;
		protected List<GameObject> MenuItems;
		protected TextButton VideosButton;
		protected TextButton FaceCamButton;
		protected Text IndicatorText;
		/// <summary>
		/// Captured in Awake so that ShowOverlay can put the overlay back where the layout placed
		/// it after HideOverlay moves it off screen.
		/// </summary>
		private Vector3 ShowOverlayPosition;

		/// <summary>
		/// Assigned in Awake, so the last instance to wake is the one exposed.
		/// </summary>
		public static RecordingManager Instance { get; private set; }
		
		public bool AutoRecord
		{
			get
			{
				return this.ReadyForRecording && LocalDataHelper.AutoRecord;
			}
		}

		public bool IsRecording
		{
			get
			{
				return Everyplay.IsRecording();
			}
		}

		protected override void Awake()
		{
			base.Awake();
			Instance = this;

			this.VideosButton = this.VideosObject.GetComponent<TextButton>();
			this.FaceCamButton = this.FaceCamObject.GetComponent<TextButton>();
			this.ShowOverlayPosition = (OverlayObject.transform as RectTransform).anchoredPosition;
		}

		protected override void Start()
		{
			this.BuildMenuItems();

			// Each callback except the face-cam permission one only refreshes the face-cam toggle
			// through UpdateState.
			Everyplay.ReadyForRecording += this.OnReadyForRecording;
			Everyplay.RecordingStarted += this.OnRecordingStarted;
			Everyplay.RecordingStopped += this.OnRecordingStopped;
			Everyplay.FaceCamRecordingPermission += this.OnFaceCamPermission;
			Everyplay.FaceCamSessionStarted += this.OnFaceCamSessionStarted;
			Everyplay.FaceCamSessionStopped += this.OnFaceCamSessionStopped;
		}

		#region Events

		private static int[] EventTypes = new int[]       {
			Events.Gift.Reveal,
			Events.Gift.RevealFinish,
			Events.UI.ShowCharacterSelect,
			Events.UI.FinishCharacterSelect,
			Events.UI.ShowSummaryComplete, 
			Events.Game.Start,  
			Events.Game.Home
		};

		public override void SubscribeEvents()
		{
			EventManager.Global.Subscribe(this, EventTypes);
		}

		public override void OnEvent(int eventName, object data)
		{
			switch (eventName)
			{
			case Events.Game.Start:
				this.GameStart();
				break;
			case Events.UI.ShowSummaryComplete:
				FinishRecording();
				break;
			case Events.Gift.Reveal:
			case Events.UI.ShowCharacterSelect:
				HideOverlay();
				break;
			case Events.Game.Home:
			case Events.Gift.RevealFinish:
			case Events.UI.FinishCharacterSelect:
				ShowOverlay();
				break;
			}
		}

		#endregion

		#region Everyplay event listeners

		protected void OnReadyForRecording(bool ready)
		{
			this.ReadyForRecording = ready;

			this.UpdateState();
		}

		protected void OnRecordingStarted()
		{
			this.UpdateState();
		}

		protected void OnRecordingStopped()
		{
			this.UpdateState();
		}

		protected void OnFaceCamPermission(bool granted)
		{
			// Only a grant starts the session. A refusal leaves the toggle unchanged.
			if(granted)
			{
				StartFaceCam();
			}
		}

		protected void OnFaceCamSessionStarted()
		{
			this.UpdateState();
		}

		protected void OnFaceCamSessionStopped()
		{
			this.UpdateState();
		}

		#endregion

		#region Methods

		protected void ShowOverlay()
		{
			(OverlayObject.transform as RectTransform).anchoredPosition = ShowOverlayPosition;
		}

		protected void HideOverlay()
		{
			(OverlayObject.transform as RectTransform).anchoredPosition = Constants.UI.Offscreen;
		}

		protected void BuildMenuItems()
		{
			// Only mobile players get the video and face-cam buttons. Elsewhere both buttons are
			// moved off screen and MenuItems is empty, so DeactivateMenuItems does nothing.
			switch (Application.platform)
			{
			case RuntimePlatform.Android:
			case RuntimePlatform.IPhonePlayer:
				this.MenuItems = new List<GameObject>
				{
					VideosObject, FaceCamObject
				};
				break;
			default:
				(FaceCamObject.transform as RectTransform).anchoredPosition = Constants.UI.Offscreen;
				(VideosObject.transform as RectTransform).anchoredPosition = Constants.UI.Offscreen;
				this.MenuItems = new List<GameObject>();
				break;
			}
		}

		protected void DeactivateMenuItems()
		{
			for (int i = 0; i < this.MenuItems.Count; i++)
			{
				this.MenuItems[i].SetActive(false);
			}
		}

		protected void StartFaceCam()
		{
			// The preview is anchored to the bottom-left corner and offset by 2 on each axis.
			Everyplay.FaceCamSetPreviewOrigin(Everyplay.FaceCamPreviewOrigin.BottomLeft);
			Everyplay.FaceCamSetPreviewPositionX(2);
			Everyplay.FaceCamSetPreviewPositionY(2);
			Everyplay.FaceCamSetPreviewVisible(true);
			Everyplay.FaceCamStartSession();
		}

		protected void UpdateState()
		{
			FaceCamButton.Toggled = Everyplay.FaceCamIsSessionRunning();
		}

		protected void GameStart()
		{
			if(this.AutoRecord)
			{
				Everyplay.StartRecording();
			}

			this.HideOverlay();
		}

		protected void FinishRecording()
		{
			// Metadata is attached only when a recording was actually stopped, so a run that was
			// never recorded gets none.
			if(Everyplay.IsRecording())
			{
				Everyplay.StopRecording();
				Everyplay.SetMetadata("character", Characters.CharacterManager.Instance.CurrentCharacterAsset.Name);
				Everyplay.SetMetadata("score", Tiling.CollectableManager.Instance.TotalArtifactsCollected);
			}
		}

		#endregion

		#region Callbacks

		public void OnFaceCam()
		{
			// Without permission, a tap only requests it, and the session starts later in
			// OnFaceCamPermission if permission is granted. With permission, each tap toggles the
			// session.
			if(Everyplay.FaceCamIsRecordingPermissionGranted())
			{
				if(Everyplay.FaceCamIsSessionRunning())
				{
					Everyplay.FaceCamStopSession();
				}
				else
				{
					this.StartFaceCam();
				}
			}
			else
			{
				Everyplay.FaceCamRequestRecordingPermission();
			}
		}

		public void OnVideos()
		{
			EventManager.Global.Fire(Events.UI.OpenVideos);
			Everyplay.ShowWithPath("/feed/game");
		}

		public void OnShare()
		{
			EventManager.Global.Fire(Events.UI.ShareVideo);
			Everyplay.ShowSharingModal();
		}

		#endregion
	}
}
