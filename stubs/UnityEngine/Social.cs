// Stands in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): the default platform
// signs the local user in, keeps reported scores and achievements per id and prints them when shown.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;

        /// <summary>Setting null brings back a fresh default platform.</summary>
        public static ISocialPlatform Active
        {
            get { return active ?? (active = new Local()); }
            set { active = value; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Unlike Unity's ILocalUser, this one does not extend IUserProfile, so id, friends and the
    /// other profile members are absent. Only the sign-in state, the name and Authenticate are
    /// kept.
    /// </summary>
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }

    /// <summary>
    /// Unity's ISocialPlatform also loads scores, achievements and users and creates leaderboards;
    /// this one has only the two reports and the two UI calls.
    /// </summary>
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowLeaderboardUI();
        void ShowAchievementsUI();
    }

    /// <summary>
    /// The default platform. Reports need a signed-in user; a board keeps its best score, an achievement its
    /// highest progress.
    /// </summary>
    public class Local : ISocialPlatform
    {
        class User : ILocalUser
        {
            public bool authenticated { get; set; }
            public string userName { get { return Environment.UserName; } }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                if (callback != null)
                    callback(true);
            }
        }

        readonly User user = new User();
        readonly SortedDictionary<string, long> scores = new SortedDictionary<string, long>();
        readonly SortedDictionary<string, double> achievements = new SortedDictionary<string, double>();

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated)
                scores[board] = Math.Max(score, scores.TryGetValue(board, out long best) ? best : long.MinValue);
            if (callback != null)
                callback(user.authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (user.authenticated)
                achievements[achievementID] = Math.Max(progress, achievements.TryGetValue(achievementID, out double was) ? was : 0);
            if (callback != null)
                callback(user.authenticated);
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("Leaderboards: " + scores.Count);
            foreach (var board in scores)
                Debug.Log("Leaderboard " + board.Key + " = " + board.Value);
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("Achievements: " + achievements.Count);
            foreach (var achievement in achievements)
                Debug.Log("Achievement " + achievement.Key + " = " + achievement.Value + "%");
        }
    }
}
