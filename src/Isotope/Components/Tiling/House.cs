using Isotope.Components.Managers;
using Isotope.Data.Assets;
using Isotope.Helpers.Enums;
using UnityEngine;

namespace Isotope.Components.Tiling
{
	/// <summary>
	/// House tile. Taps open the library, but only when the asset assigned is a House, since only
	/// then is COLLECT_INPUT subscribed.
	/// </summary>
	public class House : BaseComponent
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
					EventManager.Global.Fire(EventType.SHOW_LIBRARY);
					LocalEventManager.Fire(LocalEventType.ALT_TWO);
					break;
			}
		}
		
		private void SetTileAsset(TileAsset tileAsset)
		{
			TileAsset = tileAsset;
			if(TileAsset.TileType == TileType.House)
			{
				LocalEventManager.Subscribe(this, ActiveEventTypes);
			}
		}
	}
}
