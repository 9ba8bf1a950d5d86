/*
 * A tile that, once given a House asset, answers taps by firing StartCharacterSelect globally and
 * then reporting InteractFinish to its own tile at once.
 */
using Isotope.Components.Managers;
using Isotope.Data.Assets;
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using UnityEngine;

namespace Isotope.Components.Tiling
{
	/// <summary>
	/// House tile. Taps open the library, but only when the asset assigned is a House, since only
	/// then is Tiles.Interact subscribed.
	/// </summary>
	public class House : BaseComponent
	{
		protected TileAsset TileAsset;
	
		private static readonly int[] EventTypes = 
		{
			Events.Tiles.SetTileAsset
		};
		
		private static readonly int[] ActiveEventTypes =
		{
			Events.Tiles.Interact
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
					EventManager.Global.Fire(Events.UI.StartCharacterSelect);
					// InteractFinish follows at once, without waiting for any reply to
					// StartCharacterSelect.
					LocalEventManager.Fire(Events.Tiles.InteractFinish);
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
			else
			{
				// Any other asset removes the tap handler, so a reused tile stops opening
				// character select.
				LocalEventManager.Unsubscribe(this, ActiveEventTypes);
			}
		}
	}
}
