// Stands in for Unity's social API: UnityEngine.Social and the UnityEngine.SocialPlatforms interfaces.
using System;

namespace UnityEngine.SocialPlatforms
{
    public enum UserScope
    {
        /// <summary>
        /// Only Global exists here. Unity's UserScope also has FriendsOnly.
        /// </summary>
        Global
    }

    public enum TimeScope
    {
        Today,
        Week,
        AllTime
    }

    /// <summary>
    /// Unity's UserState also has OnlineAndAway, OnlineAndBusy and Playing, which this stub lacks.
    /// </summary>
    public enum UserState
    {
        Online,
        Offline
    }

    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        UserState state { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        bool underage { get; }
    }

    public interface IScore
    {
        string userID { get; }
        long value { get; }
        int rank { get; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        UserScope userScope { get; set; }
        TimeScope timeScope { get; set; }
        IScore[] scores { get; }
        string title { get; }
        void LoadScores(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        static ISocialPlatform s_Active;

        // Until a platform is activated there is nobody to sign in with: see NoSocialPlatform.
        public static ISocialPlatform Active
        {
            get
            {
                // With nothing set, this stub falls back to a platform on which sign-in, score
                // reports and progress reports all fail and no users load. Unity instead uses the
                // running platform's default implementation.
                if (s_Active == null)
                {
                    s_Active = new NoSocialPlatform();
                }
                return s_Active;
            }
            set { s_Active = value; }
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

        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            Active.LoadUsers(userIDs, callback);
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }

        // The platform in use before any is activated: its user is never signed in and every request fails.
        class NoSocialPlatform : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser { get { return this; } }
            public string userName { get { return string.Empty; } }
            public string id { get { return string.Empty; } }
            public UserState state { get { return UserState.Offline; } }
            public Texture2D image { get { return null; } }
            public bool authenticated { get { return false; } }
            public bool underage { get { return false; } }

            public void Authenticate(Action<bool> callback)
            {
                Debug.Log("[Social] no social platform is active");
                if (callback != null) callback(false);
            }

            public void ReportScore(long score, string board, Action<bool> callback)
            {
                if (callback != null) callback(false);
            }

            public void ReportProgress(string achievementID, double progress, Action<bool> callback)
            {
                if (callback != null) callback(false);
            }

            public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
            {
                if (callback != null) callback(new IUserProfile[0]);
            }

            public void ShowAchievementsUI()
            {
                Debug.Log("[Social] no social platform is active");
            }

            public void ShowLeaderboardUI()
            {
                Debug.Log("[Social] no social platform is active");
            }
        }
    }
}
