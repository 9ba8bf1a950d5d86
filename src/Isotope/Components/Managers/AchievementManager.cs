/*
 * Reports progress on platform achievements when the level rises or a boss is beaten.
 * GetAchievement maps the enum to a platform id through the inspector's AchievementMappings, then
 * finds or creates the matching entry in SocialManager's list. It returns null unless the player
 * is authenticated on iOS or Android. Score achievements track the total artifact count against a
 * target, and boss achievements complete when the beaten boss uses the matching asset. Progress is
 * sent only for unfinished achievements.
 */
namespace Isotope.Components.Managers
{
    using System.Collections.Generic;
    using Characters;
    using Data.Assets;
    using Data.EventData.Social;
    using Helpers;
    using Helpers.Enums;
    using Tiling;
    using Achievements = Helpers.Enums.Achievements;
    using UnityEngine;
    using UnityEngine.SocialPlatforms;

    public class AchievementManager : BaseComponent
    {
        #region public variables

        public List<AchievementMapping> AchievementMappings;
        public BossAsset StoneBoss;
        public BossAsset WolfBoss;
        public BossAsset BullBoss;

        #endregion

        #region private static variables

        private static int[] EventTypes = {
            Events.Game.LevelUp,
            Events.Player.DefeatedBoss
        };

        #endregion

        #region public methods

        public override void SubscribeEvents()
        {
            EventManager.Global.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.Game.LevelUp:
                    LevelUp();
                    break;
                case Events.Player.DefeatedBoss:
                    DefeatedBoss(data as Boss);
                    break;
            }
        }

        #endregion

        #region private methods

        private void LevelUp()
        {
            // Targets are totals of collected artifacts: 60, 120 and 180.
            CheckScoreAchievement(60, Achievements.GrassHopper);
            CheckScoreAchievement(120, Achievements.MountainHopper);
            CheckScoreAchievement(180, Achievements.SkyHopper);
        }

        private void CheckScoreAchievement(int score, Achievements achievementType)
        {
            IAchievement achievement = GetAchievement(achievementType);
            if (achievement != null && !achievement.completed)
            {
                // For example, 90 artifacts give 75 percent toward 120 and are capped at 100
                // toward 60.
                float percent = Mathf.Min(100f, 100f * CollectableManager.Instance.TotalArtifactsCollected / score);
                // Reports only a rise, so repeated level-ups with no new progress send nothing.
                if (percent > achievement.percentCompleted)
                {
                    achievement.percentCompleted = percent;
                    // Passing a null callback ignores the report's result.
                    achievement.ReportProgress(null);
                }
            }
        }

        private IAchievement GetAchievement(Achievements achievementType)
        {
            if (SocialManager.Instance.Authenticated)
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.IPhonePlayer:
                    case RuntimePlatform.Android:
                        if (SocialManager.Instance.Achievements != null)
                        {
                            AchievementMapping mapping = AchievementMappings.QFind(a => a.Achievement == achievementType);
                            if (mapping != null)
                            {
                                IAchievement achievement = SocialManager.Instance.Achievements.QFind(a => a.id == mapping.Id);
                                if (achievement == null)
                                {
                                    // A created achievement is added to the shared list, so later
                                    // lookups return the same object with its stored percent.
                                    achievement = Social.CreateAchievement();
                                    achievement.id = mapping.Id;
                                    SocialManager.Instance.Achievements.Add(achievement);
                                }
                                return achievement;
                            }
                        }
                        break;
                }
            }
            // Callers treat null as nothing to report.
            return null;
        }

        private void DefeatedBoss(Boss boss)
        {
            CheckBossAchievement(boss, StoneBoss, Achievements.StoneSlayer);
            CheckBossAchievement(boss, WolfBoss, Achievements.WolfSlayer);
            CheckBossAchievement(boss, BullBoss, Achievements.BullSlayer);
        }

        private void CheckBossAchievement(Boss boss, BossAsset bossAsset, Achievements achievementType)
        {
            IAchievement achievement = GetAchievement(achievementType);
            // Each of the three checks compares the beaten boss's asset with its own asset, so at
            // most the matching one is completed.
            if (achievement != null && !achievement.completed && boss.BossAsset == bossAsset)
            {
                // 100 percent marks the achievement complete.
                achievement.percentCompleted = 100d;
                achievement.ReportProgress(null);
            }
        }

        #endregion
    }
}
