// Stands in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi, GooglePlayGames.BasicApi.SavedGame):
// one local player, a leaderboard (other players are known by their lines in its scores file) and saved games
// kept in files under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        ReadCacheOrNetwork
    }

    public class PlayGamesClientConfiguration
    {
        readonly bool mEnableSavedGames;

        PlayGamesClientConfiguration(bool enableSavedGames)
        {
            mEnableSavedGames = enableSavedGames;
        }

        public bool EnableSavedGames
        {
            get { return mEnableSavedGames; }
        }

        public class Builder
        {
            bool mEnableSavedGames;

            public Builder EnableSavedGames()
            {
                mEnableSavedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration(mEnableSavedGames);
            }
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success,
        AuthenticationError,
        BadInputError
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime
    }

    public interface ISavedGameMetadata
    {
        string Description { get; }
        TimeSpan TotalTimePlayed { get; }
    }

    public class SavedGameMetadataUpdate
    {
        readonly string mDescription;
        readonly TimeSpan? mPlayedTime;

        SavedGameMetadataUpdate(string description, TimeSpan? playedTime)
        {
            mDescription = description;
            mPlayedTime = playedTime;
        }

        internal string UpdatedDescription
        {
            get { return mDescription; }
        }

        internal TimeSpan? UpdatedPlayedTime
        {
            get { return mPlayedTime; }
        }

        public class Builder
        {
            string mDescription;
            TimeSpan? mPlayedTime;

            public Builder WithUpdatedDescription(string description)
            {
                mDescription = description;
                return this;
            }

            public Builder WithUpdatedPlayedTime(TimeSpan playedTime)
            {
                mPlayedTime = playedTime;
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate(mDescription, mPlayedTime);
            }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        // Test switch: while true, sign-in is refused (as when the player has no account or cancels);
        // the setting GAME_SIGN_IN=refuse does the same.
        public static bool RefuseSignIn;

        static PlayGamesPlatform sInstance;

        PlayGamesClientConfiguration mConfiguration = new PlayGamesClientConfiguration.Builder().Build();
        readonly PlayGamesLocalUser mLocalUser = new PlayGamesLocalUser();
        readonly LocalSavedGameClient mSavedGameClient;
        readonly Dictionary<string, double> mAchievements = new Dictionary<string, double>();

        PlayGamesPlatform()
        {
            mSavedGameClient = new LocalSavedGameClient(mLocalUser);
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = new PlayGamesPlatform();
                }
                return sInstance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance.mConfiguration = configuration;
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ISavedGameClient SavedGame
        {
            get
            {
                if (!mConfiguration.EnableSavedGames)
                {
                    throw new InvalidOperationException("Saved games are not enabled in the client configuration.");
                }
                return mSavedGameClient;
            }
        }

        public ILocalUser localUser
        {
            get { return mLocalUser; }
        }

        public ILeaderboard CreateLeaderboard()
        {
            return new PlayGamesLeaderboard(this);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = mLocalUser.authenticated;
            if (ok)
            {
                // Every report is appended as a new line and each player's best is picked only
                // when scores load, whereas Play Games submits the score to its servers.
                string line = board + "\t" + mLocalUser.id + "\t" + score.ToString(CultureInfo.InvariantCulture) + "\t"
                    + DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                File.AppendAllLines(ScoresPath(), new string[] { line });
            }
            if (callback != null) callback(ok);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = mLocalUser.authenticated;
            if (ok)
            {
                double old;
                // Progress lives only in this object and is gone after a restart, whereas Play
                // Games keeps achievement progress on its servers.
                if (!mAchievements.TryGetValue(achievementID, out old) || old < progress)
                {
                    mAchievements[achievementID] = progress;
                }
            }
            if (callback != null) callback(ok);
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            // The local player, and every other player with a score on a board, offline.
            List<IUserProfile> users = new List<IUserProfile>();
            if (mLocalUser.authenticated)
            {
                HashSet<string> scored = new HashSet<string>();
                foreach (string[] fields in ScoreLines()) scored.Add(fields[1]);
                foreach (string userID in userIDs)
                {
                    if (userID == mLocalUser.id)
                    {
                        users.Add(mLocalUser);
                    }
                    else if (scored.Contains(userID))
                    {
                        users.Add(new PlayGamesUserProfile(userID));
                    }
                }
            }
            if (callback != null) callback(users.ToArray());
        }

        public void ShowAchievementsUI()
        {
            int unlocked = 0;
            foreach (double progress in mAchievements.Values)
            {
                if (progress >= 100.0) unlocked++;
            }
            // Writes only a log line, where Play Games would open its achievements screen.
            Debug.Log("[PlayGames] achievements screen: " + unlocked + " unlocked");
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("[PlayGames] leaderboard screen");
        }

        static string ScoresPath()
        {
            return Path.Combine(Application.persistentDataPath, "leaderboard_scores.txt");
        }

        // The scores file's lines, split into board, player id, score and time.
        static IEnumerable<string[]> ScoreLines()
        {
            if (!File.Exists(ScoresPath())) yield break;
            foreach (string line in File.ReadAllLines(ScoresPath()))
            {
                string[] fields = line.Split('\t');
                if (fields.Length == 4) yield return fields;
            }
        }

        // Each player's best score on the board since the start of the time scope, best first.
        internal IScore[] LoadScores(string board, TimeScope timeScope)
        {
            DateTime now = DateTime.Now;
            DateTime since = DateTime.MinValue;
            if (timeScope == TimeScope.Today)
            {
                since = now.Date;
            }
            else if (timeScope == TimeScope.Week)
            {
                since = now.Date.AddDays(-(int)now.DayOfWeek);
            }

            Dictionary<string, long> best = new Dictionary<string, long>();
            foreach (string[] fields in ScoreLines())
            {
                if (fields[0] != board) continue;
                DateTime date = new DateTime(long.Parse(fields[3], CultureInfo.InvariantCulture), DateTimeKind.Utc).ToLocalTime();
                if (date < since) continue;
                long value = long.Parse(fields[2], CultureInfo.InvariantCulture);
                long old;
                if (!best.TryGetValue(fields[1], out old) || old < value)
                {
                    best[fields[1]] = value;
                }
            }

            List<KeyValuePair<string, long>> sorted = new List<KeyValuePair<string, long>>(best);
            sorted.Sort((a, b) => b.Value.CompareTo(a.Value));
            IScore[] scores = new IScore[sorted.Count];
            for (int i = 0; i < sorted.Count; i++)
            {
                scores[i] = new PlayGamesScore(sorted[i].Key, sorted[i].Value, i + 1);
            }
            return scores;
        }
    }

    class PlayGamesLocalUser : ILocalUser
    {
        /// <summary>
        /// A signed-in player always gets this fixed id and name here, whereas Play Games gives the
        /// player's own account id and display name.
        /// </summary>
        const string LocalPlayerId = "local_player";
        const string LocalPlayerName = "Player";

        bool mAuthenticated;

        public void Authenticate(Action<bool> callback)
        {
            // Sign-in is decided at once from the switch and the setting, with no account screen
            // or network; Play Games signs in through its own service and calls back later.
            mAuthenticated = !PlayGamesPlatform.RefuseSignIn && Environment.GetEnvironmentVariable("GAME_SIGN_IN") != "refuse";
            Debug.Log(mAuthenticated ? "[PlayGames] signed in as " + LocalPlayerName : "[PlayGames] sign-in refused");
            if (callback != null) callback(mAuthenticated);
        }

        public bool authenticated
        {
            get { return mAuthenticated; }
        }

        public bool underage
        {
            get { return false; }
        }

        public string userName
        {
            get { return mAuthenticated ? LocalPlayerName : string.Empty; }
        }

        public string id
        {
            get { return mAuthenticated ? LocalPlayerId : string.Empty; }
        }

        public UserState state
        {
            get { return mAuthenticated ? UserState.Online : UserState.Offline; }
        }

        // The local player has no profile picture.
        public Texture2D image
        {
            get { return null; }
        }
    }

    // Another player: known only by the id, offline, with a blank picture.
    class PlayGamesUserProfile : IUserProfile
    {
        readonly string mId;
        readonly Texture2D mImage = new Texture2D(1, 1);

        public PlayGamesUserProfile(string id)
        {
            mId = id;
        }

        public string userName { get { return mId; } }
        public string id { get { return mId; } }
        public UserState state { get { return UserState.Offline; } }
        public Texture2D image { get { return mImage; } }
    }

    class PlayGamesScore : IScore
    {
        readonly string mUserID;
        readonly long mValue;
        readonly int mRank;

        public PlayGamesScore(string userID, long value, int rank)
        {
            mUserID = userID;
            mValue = value;
            mRank = rank;
        }

        public string userID { get { return mUserID; } }
        public long value { get { return mValue; } }
        public int rank { get { return mRank; } }
    }

    class PlayGamesLeaderboard : ILeaderboard
    {
        readonly PlayGamesPlatform mPlatform;
        IScore[] mScores = new IScore[0];
        string mTitle = string.Empty;

        public PlayGamesLeaderboard(PlayGamesPlatform platform)
        {
            mPlatform = platform;
        }

        public string id { get; set; }
        public UserScope userScope { get; set; }
        public TimeScope timeScope { get; set; }

        public IScore[] scores
        {
            get { return mScores; }
        }

        public string title
        {
            get { return mTitle; }
        }

        public void LoadScores(Action<bool> callback)
        {
            bool ok = mPlatform.localUser.authenticated;
            if (ok)
            {
                // There are no friends here, so the global and friends scopes are the same.
                mScores = mPlatform.LoadScores(id, timeScope);
                // The title is the board id, not the board name that Play Games keeps for the
                // leaderboard.
                mTitle = id;
            }
            if (callback != null) callback(ok);
        }
    }

    class LocalSavedGame : ISavedGameMetadata
    {
        public string Filename;
        public string Description { get; set; }
        public TimeSpan TotalTimePlayed { get; set; }
        public bool IsOpen;
    }

    // Each saved game is two files in persistentDataPath/SavedGames: NAME.bin (the bytes) and NAME.txt
    // (description, then played time in ticks). There is only one copy, so there are no conflicts to resolve.
    class LocalSavedGameClient : ISavedGameClient
    {
        readonly ILocalUser mUser;

        public LocalSavedGameClient(ILocalUser user)
        {
            mUser = user;
        }

        static string PathOf(string filename, string extension)
        {
            return Path.Combine(Application.persistentDataPath, "SavedGames", filename + extension);
        }

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            // Saved-game callbacks here run synchronously, before the call returns; the Play Games
            // client reports its results later.
            if (!mUser.authenticated)
            {
                callback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            LocalSavedGame game = new LocalSavedGame();
            game.Filename = filename;
            game.Description = string.Empty;
            game.IsOpen = true;
            string metaPath = PathOf(filename, ".txt");
            if (File.Exists(metaPath))
            {
                string[] lines = File.ReadAllLines(metaPath);
                game.Description = lines[0];
                game.TotalTimePlayed = new TimeSpan(long.Parse(lines[1], CultureInfo.InvariantCulture));
            }
            callback(SavedGameRequestStatus.Success, game);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            LocalSavedGame game = metadata as LocalSavedGame;
            if (!mUser.authenticated)
            {
                completedCallback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            if (game == null || !game.IsOpen)
            {
                completedCallback(SavedGameRequestStatus.BadInputError, null);
                return;
            }
            string dataPath = PathOf(game.Filename, ".bin");
            completedCallback(SavedGameRequestStatus.Success, File.Exists(dataPath) ? File.ReadAllBytes(dataPath) : new byte[0]);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            LocalSavedGame game = metadata as LocalSavedGame;
            if (!mUser.authenticated)
            {
                callback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            if (game == null || !game.IsOpen || updatedBinaryData == null)
            {
                callback(SavedGameRequestStatus.BadInputError, null);
                return;
            }
            LocalSavedGame committed = new LocalSavedGame();
            committed.Filename = game.Filename;
            committed.Description = updateForMetadata.UpdatedDescription ?? game.Description;
            committed.TotalTimePlayed = updateForMetadata.UpdatedPlayedTime ?? game.TotalTimePlayed;
            Directory.CreateDirectory(Path.GetDirectoryName(PathOf(game.Filename, ".bin")));
            File.WriteAllBytes(PathOf(game.Filename, ".bin"), updatedBinaryData);
            // Line breaks in the description become spaces, because the metadata file holds one
            // value per line and the reader takes the first line as the description; Play Games
            // keeps the description as given.
            File.WriteAllLines(PathOf(game.Filename, ".txt"), new string[] {
                committed.Description.Replace('\n', ' '),
                committed.TotalTimePlayed.Ticks.ToString(CultureInfo.InvariantCulture) });
            // A commit closes the opened game; it has to be opened again before the next read or commit.
            game.IsOpen = false;
            callback(SavedGameRequestStatus.Success, committed);
        }
    }
}
