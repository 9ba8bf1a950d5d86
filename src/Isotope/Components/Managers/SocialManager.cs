using System;
using System.Collections;
using System.Collections.Generic;
using Isotope.Data.EventData.Social;
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Isotope.Components.Managers
{
    using Social = UnityEngine.Social;

    /// <summary>
    /// The platform's social service. On Init.Social it signs the player in (giving up after
    /// Constants.Social.SocialInitTimeout), loads the achievements and the leaderboards, then fires
    /// Init.SocialFinish. It keeps the top score of each mode, reporting a new one to that mode's
    /// leaderboard, opens the leaderboard and achievements screens on their events, and finds the
    /// ghosts: the players whose top score in the current mode ended on a given level.
    /// </summary>
    public class SocialManager : BaseComponent
    {
        private static int[] EventTypes = new int[]
        {
            Events.Init.Social,
            Events.Social.LeaderboardStart,
            Events.Social.AchievementsStart,
            Events.Game.Home
        };

        public static SocialManager Instance { get; private set; }

        public bool Authenticated { get; private set; }

        public List<IAchievement> Achievements { get; private set; }

        private readonly Dictionary<string, GhostData> _ghosts = new Dictionary<string, GhostData>();
        private DateTime _scoresLoaded = DateTime.MinValue;

        public int TopScoreChallenge
        {
            get { return LocalDataHelper.TopScoreChallenge; }
        }

        public int TopScoreAdventure
        {
            get { return LocalDataHelper.TopScoreAdventure; }
        }

        /// <summary>
        /// The top score of the current game mode. A new one is saved and reported.
        /// </summary>
        public int TopScore
        {
            get { return GameManager.Instance.GameMode == GameMode.Adventure ? TopScoreAdventure : TopScoreChallenge; }
            set
            {
                if (value == TopScore)
                {
                    return;
                }
                if (GameManager.Instance.GameMode == GameMode.Adventure)
                {
                    LocalDataHelper.TopScoreAdventure = value;
                }
                else
                {
                    LocalDataHelper.TopScoreChallenge = value;
                }
                if (Authenticated)
                {
                    var leaderboard = LeaderboardId(GameManager.Instance.GameMode);
                    Social.ReportScore(value, leaderboard, null);
                    Keep(Social.localUser.id, Constants.Social.LocalUserName, leaderboard, value);
                }
            }
        }

        protected override void Awake()
        {
            Instance = this;
            Achievements = new List<IAchievement>();
            base.Awake();
        }

        public override void SubscribeEvents()
        {
            EventManager.Global.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.Init.Social:
                    StartCoroutine(SignIn());
                    break;
                case Events.Social.LeaderboardStart:
                    Social.ShowLeaderboardUI();
                    StartCoroutine(Closed(Events.Social.LeaderboardFinish));
                    break;
                case Events.Social.AchievementsStart:
                    Social.ShowAchievementsUI();
                    StartCoroutine(Closed(Events.Social.AchievementsFinish));
                    break;
                case Events.Game.Home:
                    if (Authenticated && DateTime.Now - _scoresLoaded > Constants.Social.LeaderboardReloadInterval)
                    {
                        LoadScores();
                    }
                    break;
            }
        }

        /// <summary>
        /// A player whose top score in the current mode ended on this level (three artifacts a
        /// level), or null.
        /// </summary>
        public GhostData GhostDataForLevel(int level)
        {
            foreach (var ghost in _ghosts.Values)
            {
                var score = GameManager.Instance.GameMode == GameMode.Challenge ? ghost.TopChallengeScore : ghost.TopAdventureScore;
                if (score > 0 && score / Constants.Tiles.ArtifactsPerLevel == level)
                {
                    return ghost;
                }
            }
            return null;
        }

        /// <summary>
        /// The platform's screen closes after every listener has heard it open: a finish fired
        /// within the start would come before the start to those after this one.
        /// </summary>
        private IEnumerator Closed(int finish)
        {
            yield return null;
            EventManager.Global.Fire(finish);
        }

        private IEnumerator SignIn()
        {
            if (!Authenticated)
            {
                var answered = false;
                Social.localUser.Authenticate(success =>
                {
                    answered = true;
                    Authenticated = success;
                });

                var timeout = Time.time + Constants.Social.SocialInitTimeout;
                while (!answered && Time.time < timeout)
                {
                    yield return null;
                }

                if (Authenticated)
                {
                    Social.LoadAchievements(achievements => Achievements = new List<IAchievement>(achievements));
                    LoadScores();
                }
            }

            EventManager.Global.Fire(Events.Init.SocialFinish);
        }

        private void LoadScores()
        {
            _scoresLoaded = DateTime.Now;
            Social.localUser.LoadFriends(success =>
            {
                LoadScores(GameMode.Challenge);
                LoadScores(GameMode.Adventure);
            });
        }

        private void LoadScores(GameMode mode)
        {
            var leaderboard = LeaderboardId(mode);
            Social.LoadScores(leaderboard, scores =>
            {
                foreach (var score in scores)
                {
                    Keep(score.userID, NameOf(score.userID), leaderboard, (int)score.value);
                }
            });
        }

        /// <summary>
        /// A new score makes a new GhostData: a tombstone standing for the old one keeps it, so
        /// passing the old score still explodes it.
        /// </summary>
        private void Keep(string userId, string userName, string leaderboard, int score)
        {
            GhostData old;
            _ghosts.TryGetValue(userId, out old);
            var ghost = new GhostData { PlayerName = userName };
            if (old != null)
            {
                ghost.TopChallengeScore = old.TopChallengeScore;
                ghost.TopAdventureScore = old.TopAdventureScore;
            }
            _ghosts[userId] = ghost;
            if (leaderboard == Constants.Social.iOSAdventureLeaderboardId)
            {
                ghost.TopAdventureScore = score;
            }
            else
            {
                ghost.TopChallengeScore = score;
            }
        }

        private static string NameOf(string userId)
        {
            if (userId == Social.localUser.id)
            {
                return Constants.Social.LocalUserName;
            }
            foreach (var friend in Social.localUser.friends)
            {
                if (friend.id == userId)
                {
                    return friend.userName;
                }
            }
            return userId;
        }

        private static string LeaderboardId(GameMode mode)
        {
            return mode == GameMode.Adventure ? Constants.Social.iOSAdventureLeaderboardId : Constants.Social.iOSChallengeLeaderboardId;
        }
    }
}
