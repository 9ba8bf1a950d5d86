// Stand-in for Unity's social API (UnityEngine.Social and UnityEngine.SocialPlatforms), which
// reaches Game Center or Google Play Games: the local user signs in at once; achievement progress
// and leaderboard scores are kept in memory, also over a restart of the program (they are the
// service's); the platform's screens print what a player would see.
// Other players' scores come in through Social.AddScore; those players are the local user's friends.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Unity's IUserProfile also has state and image, and its ILocalUser has underage; these
    /// interfaces leave them out.
    /// </summary>
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        bool isFriend { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        void LoadFriends(Action<bool> callback);
        IUserProfile[] friends { get; }
        bool authenticated { get; }
    }

    /// <summary>
    /// Unity's IAchievement also has hidden and lastReportedDate, which this interface leaves out.
    /// </summary>
    public interface IAchievement
    {
        void ReportProgress(Action<bool> callback);
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
    }

    /// <summary>
    /// Unity's IScore also has leaderboardID, date, formattedValue and ReportScore, while this
    /// interface keeps only value, userID and rank.
    /// </summary>
    public interface IScore
    {
        long value { get; set; }
        string userID { get; }
        int rank { get; }
    }

    internal sealed class UserProfile : IUserProfile
    {
        public string userName { get; set; }
        public string id { get; set; }
        public bool isFriend { get; set; }
    }

    internal sealed class LocalUser : ILocalUser
    {
        /// <summary>
        /// The name and id are fixed here, where Unity's local user takes them from the signed-in
        /// platform account.
        /// </summary>
        public string userName { get { return "Player"; } }
        public string id { get { return "G:1"; } }
        public bool isFriend { get { return false; } }
        public bool authenticated { get; set; }
        public IUserProfile[] friends { get; set; } = new IUserProfile[0];

        public void Authenticate(Action<bool> callback)
        {
            if (!authenticated)
            {
                authenticated = true;
                Debug.Log("[Social] signed in as " + userName);
            }
            if (callback != null)
            {
                // The callback always gets true, and at once. On Game Center or Google Play Games,
                // sign-in can fail, and the answer comes later.
                callback(true);
            }
        }

        public void LoadFriends(Action<bool> callback)
        {
            friends = authenticated ? Social.Friends() : new IUserProfile[0];
            if (callback != null)
            {
                callback(authenticated);
            }
        }
    }

    internal sealed class Achievement : IAchievement
    {
        public string id { get; set; }
        public double percentCompleted { get; set; }
        public bool completed { get { return percentCompleted >= 100d; } }

        public void ReportProgress(Action<bool> callback)
        {
            Social.ReportProgress(id, percentCompleted, callback);
        }
    }

    internal sealed class Score : IScore
    {
        public long value { get; set; }
        public string userID { get; set; }
        public int rank { get; set; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static LocalUser _localUser = new LocalUser();
        private static readonly Dictionary<string, double> Progress = new Dictionary<string, double>();
        /// <summary>Each leaderboard's best score of each player, by user id.</summary>
        private static readonly Dictionary<string, Dictionary<string, long>> Boards = new Dictionary<string, Dictionary<string, long>>();
        private static readonly List<UserProfile> Players = new List<UserProfile>();

        public static ILocalUser localUser
        {
            get { return _localUser; }
        }

        public static IAchievement CreateAchievement()
        {
            return new Achievement();
        }

        /// <summary>Keeps the highest progress reported; a player only sees an achievement unlock once.</summary>
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (_localUser.authenticated)
            {
                double old;
                Progress.TryGetValue(achievementID, out old);
                Progress[achievementID] = Math.Max(old, progress);
                if (old < 100d && progress >= 100d)
                {
                    Debug.Log("[Social] achievement unlocked: " + achievementID);
                }
            }
            if (callback != null)
            {
                // Like every callback in this stub, it runs before the method returns, whereas a
                // real service answers later, once the report has gone through.
                callback(_localUser.authenticated);
            }
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            var achievements = new List<IAchievement>();
            if (_localUser.authenticated)
            {
                foreach (var pair in Progress)
                {
                    achievements.Add(new Achievement { id = pair.Key, percentCompleted = pair.Value });
                }
            }
            callback(achievements.ToArray());
        }

        /// <summary>Keeps the local user's best score on that leaderboard.</summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (_localUser.authenticated)
            {
                Keep(board, _localUser.id, score);
            }
            if (callback != null)
            {
                callback(_localUser.authenticated);
            }
        }

        /// <summary>The leaderboard's scores, best first.</summary>
        public static void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            callback(_localUser.authenticated ? Ranked(leaderboardID).ToArray() : new IScore[0]);
        }

        public static void ShowAchievementsUI()
        {
            var line = new StringBuilder("[Social] achievements:");
            foreach (var pair in Progress)
            {
                line.Append(' ').Append(pair.Key).Append(' ').Append(Math.Floor(pair.Value)).Append("%,");
            }
            Debug.Log(Progress.Count > 0 ? line.ToString().TrimEnd(',') : "[Social] achievements: none yet");
        }

        public static void ShowLeaderboardUI()
        {
            if (Boards.Count == 0)
            {
                Debug.Log("[Social] leaderboards: no scores yet");
            }
            foreach (var board in Boards.Keys)
            {
                var line = new StringBuilder("[Social] leaderboard " + board + ":");
                foreach (var score in Ranked(board))
                {
                    line.Append(' ').Append(score.rank).Append(". ").Append(NameOf(score.userID)).Append(' ').Append(score.value).Append(',');
                }
                Debug.Log(line.ToString().TrimEnd(','));
            }
        }

        /// <summary>
        /// Stand-in only: another player's score on a leaderboard (their best is kept). The player
        /// becomes one of the local user's friends, with an id of their own.
        /// </summary>
        public static void AddScore(string leaderboardID, string userName, long score)
        {
            var player = Players.Find(p => p.userName == userName);
            if (player == null)
            {
                player = new UserProfile { userName = userName, id = "G:" + (Players.Count + 2), isFriend = true };
                Players.Add(player);
            }
            Keep(leaderboardID, player.id, score);
        }

        internal static IUserProfile[] Friends()
        {
            return Players.ToArray();
        }

        internal static List<Score> Ranked(string leaderboardID)
        {
            var ranked = new List<Score>();
            Dictionary<string, long> board;
            if (leaderboardID != null && Boards.TryGetValue(leaderboardID, out board))
            {
                foreach (var pair in board)
                {
                    ranked.Add(new Score { userID = pair.Key, value = pair.Value });
                }
            }
            ranked.Sort((a, b) => b.value.CompareTo(a.value));
            for (var i = 0; i < ranked.Count; i++)
            {
                ranked[i].rank = i + 1;
            }
            return ranked;
        }

        /// <summary>Throws away the sign-in, progress, scores and players.</summary>
        internal static void ResetState()
        {
            SignOut();
            Progress.Clear();
            Boards.Clear();
            Players.Clear();
        }

        /// <summary>The program ends: the player must sign in again; the service keeps the rest.</summary>
        internal static void SignOut()
        {
            _localUser = new LocalUser();
        }

        private static void Keep(string board, string userID, long score)
        {
            Dictionary<string, long> scores;
            if (!Boards.TryGetValue(board, out scores))
            {
                scores = Boards[board] = new Dictionary<string, long>();
            }
            long best;
            if (!scores.TryGetValue(userID, out best) || score > best)
            {
                scores[userID] = score;
            }
        }

        private static string NameOf(string userID)
        {
            var player = Players.Find(p => p.id == userID);
            return player != null ? player.userName : _localUser.userName;
        }
    }
}
