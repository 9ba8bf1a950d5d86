using Isotope.Components.Managers;
using Isotope.Data.Assets;
using Isotope.Helpers.Enums;
using UnityEngine;

namespace Isotope.Components.Tiling
{
	/// <summary>
	/// Leaderboard tile. Taps fire SHOW_CREDITS, but only once a Leaderboard asset has been
	/// assigned and COLLECT_INPUT subscribed.
	/// </summary>
	public class Leaderboard : BaseComponent
	{
		protected TileAsset TileAsset;
		
		private static readonly int[] EventTypes = 
		{
			EventType.SET_ASSET
		};
		
		private static readonly int[] ActiveEventTypes =
		{
			EventType.COLLECT_INPUT
		};
		
		public override void SubscribeEvents()
		{
			LocalEventManager.Subscribe(this, EventTypes);
		}
		
		public override void OnEvent(int eventName, object data)
		{
			switch (eventName)
			{
				case EventType.SET_ASSET:
					SetTileAsset(data as TileAsset);
					break;
				case EventType.COLLECT_INPUT:
					EventManager.Global.Fire(EventType.SHOW_CREDITS);
					break;
			}
		}
		
		private void SetTileAsset(TileAsset tileAsset)
		{
			TileAsset = tileAsset;
			if(TileAsset.TileType == TileType.Leaderboard)
			{
				LocalEventManager.Subscribe(this, ActiveEventTypes);
			}
		}
	}
}
