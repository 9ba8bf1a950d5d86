/*
 * A tile that, once given a Leaderboard asset, turns each tap into a global LeaderboardStart
 * event.
 */
using Isotope.Components.Managers;
using Isotope.Data.Assets;
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using UnityEngine;

namespace Isotope.Components.Tiling
{
	/// <summary>
	/// Leaderboard tile. Taps fire LeaderboardStart, but only once a Leaderboard asset has been
	/// assigned and Tiles.Interact subscribed.
	/// </summary>
	public class Leaderboard : BaseComponent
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
					// Unlike House, this handler fires no InteractFinish back to the tile.
					EventManager.Global.Fire(Events.Social.LeaderboardStart);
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
			else
			{
				// Any other asset removes the tap handler, so a reused tile no longer starts the
				// leaderboard.
				LocalEventManager.Unsubscribe(this, ActiveEventTypes);
			}
		}
	}
}
