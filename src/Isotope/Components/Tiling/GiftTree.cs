/*
 * A gift tile that shows how much gold remains before a gift. It hides the hint while the gift
 * sequence runs and slides it back afterwards. Taps start the global gift sequence. Shuffle and
 * RevealFinish become the tile's own InteractStart and InteractFinish, and each ModifyGold
 * refreshes the hint text.
 */
using System.Collections;
using Isotope.Components.Managers;
using Isotope.Components.Pooling;
using Isotope.Components.Tutorial;
using Isotope.Data.Assets;
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using UnityEngine;

namespace Isotope.Components.Tiling
{
	/// <summary>
	/// Gift tile. It only listens for SetTileAsset until given a Gift asset, then subscribes to input
	/// and global events and shows its gold hint.
	/// </summary>
	public class GiftTree : BaseComponent
	{
		protected TileAsset TileAsset;
		protected Hint Hint;
		/// <summary>
		/// The hint slides vertically between these two local positions, the hidden one far above
		/// the tile, over HintAnimateDuration seconds.
		/// </summary>
		protected Vector3 HintPosition = new Vector3(-0.3f, 0.8f, 0);
		protected Vector3 HiddenHintPosition = new Vector3(-0.3f, 10f, 0);
		protected float HintAnimateDuration = 0.3f;
		public AudioClip LuckyDraw;
	
		private static readonly int[] EventTypes = 
		{
			Events.Tiles.SetTileAsset
		};
		
		private static readonly int[] ActiveEventTypes =
		{
			Events.Tiles.Interact, Events.Tiles.Deactivate, Events.Tiles.Pool
		};
		
		private static readonly int[] ActiveGlobalEventTypes =
		{
			Events.Gift.Shuffle, Events.Gift.RevealFinish, Events.Game.ModifyGold, Events.Gift.Finish
		};
		
		public override void SubscribeEvents()
		{
			LocalEventManager.Subscribe(this, EventTypes);
		}
		
		public override void OnEvent(int eventName, object data)
		{
			switch (eventName)
			{
				case Events.Tiles.SetTileAsset:
					SetTileAsset(data as TileAsset);
					break;
				case Events.Tiles.Interact:
					EventManager.Global.Fire(Events.Gift.Start);
					break;
				case Events.Gift.Shuffle:
					// Entering hides the hint, and Gift.Finish slides it back.
					LocalEventManager.Fire(Events.Tiles.InteractStart);
					if(Hint != null)
					{
						StartCoroutine(AnimateHint(HintPosition, HiddenHintPosition));
					}
					break;
				case Events.Gift.RevealFinish:
					LocalEventManager.Fire(Events.Tiles.InteractFinish);
					break;
				// Only the active events are dropped; SetTileAsset stays subscribed so a pooled
				// tile can be given a Gift asset again.
				case Events.Tiles.Deactivate:
				case Events.Tiles.Pool:
					// A gift tile that leaves the board stops listening.
					ClearTip();
					LocalEventManager.Unsubscribe(this, ActiveEventTypes);
					EventManager.Global.Unsubscribe(this, ActiveGlobalEventTypes);
					break;
				case Events.Game.ModifyGold:
					ShowTip();
					break;
				case Events.Gift.Finish:
					if(Hint != null)
					{
						StartCoroutine(AnimateHint(HiddenHintPosition, HintPosition));
					}
					break;
			}
		}
		
		private void SetTileAsset(TileAsset tileAsset)
		{
			TileAsset = tileAsset;
			if(TileAsset.TileType == TileType.Gift)
			{
				LocalEventManager.Subscribe(this, ActiveEventTypes);
				EventManager.Global.Subscribe(this, ActiveGlobalEventTypes);
				ShowTip();
			}
			else
			{
				// Any other asset unsubscribes, so a reused tile of another type no longer reacts
				// to gift events.
				LocalEventManager.Unsubscribe(this, ActiveEventTypes);
				EventManager.Global.Unsubscribe(this, ActiveGlobalEventTypes);
			}
		}
		
		private void ClearTip()
		{
			// A slide still under way stops with the hint it moves.
			StopAllCoroutines();
			if(Hint != null)
			{
				Hint.Deactivate();
			}
			
			// Cleared so that the next ShowTip fetches a new pooled hint.
			Hint = null;
		}

		/// <summary>
		/// Does nothing if the hint already sits at end. Otherwise it snaps to start and lerps each
		/// frame. Vector3.Lerp clamps t, so the last frame lands exactly on end even when time
		/// overshoots the duration.
		/// </summary>
		private IEnumerator AnimateHint(Vector3 start, Vector3 end)
		{
			if(Hint.transform.localPosition != end)
			{
				Hint.transform.localPosition = start;
				float time = 0f;
				while(time < HintAnimateDuration)
				{
					time += Time.deltaTime;
					Hint.transform.localPosition = Vector3.Lerp(start, end, time/HintAnimateDuration);
					yield return null;
				}
			}
		}

		private void ShowTip()
		{
			// The first call takes a pooled hint, parents it to the tile and slides it in; later
			// calls only update the text.
			if(Hint == null)
			{
				Hint = ComponentManager.Instance.GetPooledComponent<Hint>(PoolableType.Hint);
				Hint.Show(string.Empty);
				Hint.transform.parent = transform;
				StartCoroutine(AnimateHint(HiddenHintPosition, HintPosition));
			}
			
			// The text shows the shortfall to 100 gold; for example, 37 gold gives "63© till
			// Gift".
			if(LocalDataHelper.Gold >= 100)
			{
				Hint.SetHint("Get Gift!");
			}
			else
			{
				Hint.SetHint((100 - LocalDataHelper.Gold) + "© till Gift");
			}
		}
	}
}
