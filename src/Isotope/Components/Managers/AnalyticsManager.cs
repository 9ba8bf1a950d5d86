/*
 * Turns global game events into Unity Analytics custom events. Every report refills the shared
 * Data dictionary with common fields in PrepareData, adds its own keys, then sends it through
 * FireEvent, which can also write it to the log. Because Data is reused, each report must call
 * PrepareData first or keys from the previous event would be sent again. Subscription happens only
 * when EnableAnalytics is set.
 */
namespace Isotope.Components.Managers
{
    using System.Collections.Generic;
    using System.Linq;
    using Characters;
    using Data.Assets;
    using Data.EventData.Tiling;
    using Helpers;
    using Helpers.Enums;
    using Projectiles;
    using Tiling;
    using UnityEngine;
    using UnityEngine.Analytics;
    using UnityEngine.Purchasing;

    public class AnalyticsManager : BaseComponent
    {
        #region public variables

        /// <summary>
        /// When set, every sent event is also written to the Unity log.
        /// </summary>
        public bool DebugEvents;
        public bool EnableAnalytics;

        #endregion

        #region protected variables

        /// <summary>
        /// One dictionary shared by every report and cleared in PrepareData.
        /// </summary>
        protected Dictionary<string, object> Data = new Dictionary<string, object>();

        #endregion

        #region private static variables

        private static int[] EventTypes = {
            Events.Player.PlayerDeath,
            Events.Game.HomeLeft,
            Events.Game.LevelUp,
            Events.Game.Retry,
            Events.Player.DefeatedBoss,
            Events.Game.SpawnBoss,
            Events.Social.LeaderboardStart,
            Events.Ads.Load,
            Events.Ads.RetryAdLoad,
            Events.Gift.Start,
            Events.Gift.Reveal,
            Events.UI.ShowCharacterSelect,
            Events.UI.CloseCharacterSelect,
            Events.IAP.StartPurchase,
            Events.IAP.CompletePurchase,
            Events.IAP.FailPurchase,
            Events.UI.SelectCharacter,
            Events.UI.Rate,
            Events.UI.SharePhoto,
            Events.UI.ShareVideo,
            Events.UI.OpenVideos,
            Events.Player.PlayerCollide
        };

        #endregion

        #region public methods

        public override void SubscribeEvents()
        {
            // EnableAnalytics is read only when subscribing; changing it later has no effect
            // unless SubscribeEvents runs again.
            if (EnableAnalytics)
                EventManager.Global.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.Player.PlayerDeath:
                    // The payload must be a boxed DeathType; the cast throws for any other type.
                    PlayerDeath((DeathType)data);
                    break;
                case Events.Player.PlayerCollide:
                    PlayerCollide(data as Collidable);
                    break;
                case Events.Game.HomeLeft:
                    HomeLeft();
                    break;
                case Events.Game.LevelUp:
                    LevelUp();
                    break;
                case Events.Player.DefeatedBoss:
                    DefeatedBoss(data as Boss);
                    break;
                case Events.Game.SpawnBoss:
                    SpawnBoss(data as SpawnBoss);
                    break;
                case Events.Social.LeaderboardStart:
                    PrepareAndFireEvent("Leaderboard");
                    break;
                case Events.Ads.Load:
                    PrepareAndFireEvent("WatchAd");
                    break;
                case Events.Gift.Start:
                    PrepareAndFireEvent("LuckyDraw");
                    break;
                case Events.Gift.Reveal:
                    CharacterEvent("GiftCharacter", data as CharacterAsset);
                    break;
                case Events.UI.ShowCharacterSelect:
                    PrepareAndFireEvent("CharacterSelectOpen");
                    break;
                case Events.UI.CloseCharacterSelect:
                    PrepareAndFireEvent("CharacterSelectClose");
                    break;
                case Events.IAP.StartPurchase:
                    // Payloads that are neither a CharacterAsset nor a ConsumableAsset send
                    // nothing.
                    if (data is CharacterAsset)
                        CharacterEvent("PurchaseStart", data as CharacterAsset);
                    else if (data is ConsumableAsset)
                        ConsumableEvent("PurchaseStart", data as ConsumableAsset);
                    break;
                case Events.IAP.CompletePurchase:
                    if (data is CharacterAsset)
                        CharacterEvent("PurchaseComplete", data as CharacterAsset);
                    else if (data is ConsumableAsset)
                        ConsumableEvent("PurchaseComplete", data as ConsumableAsset);
                    break;
                case Events.IAP.FailPurchase:
                    PrepareData();
                    // The payload is unboxed as a PurchaseFailureReason and stored as the error.
                    Data["Error"] = (PurchaseFailureReason)data;
                    FireEvent("PurchaseFail");
                    break;
                case Events.UI.SelectCharacter:
                    CharacterEvent("SelectCharacter", data as CharacterAsset);
                    break;
                case Events.UI.Rate:
                    PrepareAndFireEvent("Rate");
                    break;
                case Events.UI.SharePhoto:
                    PrepareAndFireEvent("SharePhoto");
                    break;
                case Events.UI.ShareVideo:
                    PrepareAndFireEvent("ShareVideo");
                    break;
                case Events.UI.OpenVideos:
                    PrepareAndFireEvent("OpenVideos");
                    break;
                case Events.Game.Retry:
                    PrepareAndFireEvent("Retry");
                    break;
                case Events.Ads.RetryAdLoad:
                    PrepareAndFireEvent("RetryAd");
                    break;
            }
        }

        #endregion

        #region private methods

        private void PrepareAndFireEvent(string eventName)
        {
            PrepareData();
            FireEvent(eventName);
        }

        private void FireEvent(string eventName)
        {
            // Sends the event name with every entry currently in Data.
            Analytics.CustomEvent(eventName, Data);
            if (DebugEvents)
                Debug.Log(string.Format("{0}{1}{2}", eventName, System.Environment.NewLine, string.Join(System.Environment.NewLine, Data.Select(d => string.Format("{0}: {1}", d.Key, d.Value)).ToArray())));
        }

        private void PrepareData()
        {
            Data.Clear();
            // These common fields go with every event.
            Data["TopScore"] = SocialManager.Instance.TopScoreChallenge;
            Data["TopScoreAdventure"] = SocialManager.Instance.TopScoreAdventure;
            Data["GameMode"] = (int)GameManager.Instance.GameMode;
            Data["PlayCount"] = LocalDataHelper.PlayCount;
            Data["Coins"] = LocalDataHelper.Gold;
            // Score is added only in the Stopped and Started phases; other phases leave it out.
            switch (GameManager.Instance.GamePhase)
            {
                case GamePhase.Stopped:
                case GamePhase.Started:
                    Data["Score"] = CollectableManager.Instance.TotalArtifactsCollected;
                    break;
            }
        }

        private void PlayerDeath(DeathType deathType)
        {
            // Only Fall deaths are sent from here, with the player as killer. Other death types
            // send nothing from this handler.
            switch (deathType)
            {
                case DeathType.Fall:
                    PrepareData();
                    Data["Damage"] = "Fall";
                    Data["Killer"] = "Player";
                    FireEvent("GameOver");
                    break;
            }
        }

        /// <summary>
        /// Checks Lethal, Tower and Boss in that order for an asset name. It falls back to the
        /// component's class name when the matching asset is missing or the type is none of these.
        /// </summary>
        private string GetKiller(BaseComponent component)
        {
            if (component is Lethal)
            {
                Lethal lethal = component as Lethal;
                if (lethal.TileAsset != null && lethal.TileAsset.LethalTileAsset != null)
                    return lethal.TileAsset.LethalTileAsset.Name;
            }
            if (component is Tower)
            {
                Tower tower = component as Tower;
                if (tower.TileAsset != null && tower.TileAsset.TowerTileAsset != null)
                    return tower.TileAsset.TowerTileAsset.Classification;
            }
            if (component is Boss)
            {
                Boss boss = component as Boss;
                if (boss.BossAsset != null)
                    return boss.BossAsset.Name;
            }
            return component.GetType().Name;
        }

        private void PlayerCollide(Collidable collidable)
        {
            PrepareData();
            // Killer is left out when the collidable has no owner.
            if (collidable.Owner != null)
                Data["Killer"] = GetKiller(collidable.Owner);
            // Damage has the form TypeName_DamageType, joining the collidable's class name and its
            // DamageType.
            Data["Damage"] = string.Format("{0}_{1}", collidable.GetType().Name, collidable.DamageType);
            FireEvent("GameOver");
        }

        private void HomeLeft()
        {
            PrepareData();
            FireEvent("GameStart");
        }

        private void SpawnBoss(SpawnBoss boss)
        {
            PrepareData();
            Data["Boss"] = boss.BossAsset.Name;
            FireEvent("FightBoss");
        }

        private void LevelUp()
        {
            // Fires on every MilestoneLevel-th level: with a value of 5, that is levels 5, 10, 15
            // and so on.
            if (TileManager.Instance.Level % Constants.Analytics.MilestoneLevel == 0)
            {
                PrepareData();
                // For example, 42 collected artifacts give "Score_42".
                Data["MilestoneType"] = string.Format("Score_{0}", CollectableManager.Instance.TotalArtifactsCollected);
                FireEvent("Milestone");
            }
        }

        private void DefeatedBoss(Boss boss)
        {
            PrepareData();
            Data["Boss"] = boss.BossAsset.Name;
            FireEvent("DefeatedBoss");
        }

        private void CharacterEvent(string eventName, CharacterAsset character)
        {
            PrepareData();
            // The character is identified by its asset Key.
            Data["TargetCharacter"] = character.Key;
            FireEvent(eventName);
        }

        private void ConsumableEvent(string eventName, ConsumableAsset consumable)
        {
            PrepareData();
            // The consumable is identified by its asset Key.
            Data["Consumable"] = consumable.Key;
            FireEvent(eventName);
        }

        #endregion
    }
}
