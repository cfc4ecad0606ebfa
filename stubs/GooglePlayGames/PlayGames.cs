// Stand-in for the Google Play Games plugin (a game server): sign-in succeeds at once, best scores are kept in memory.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames() { return this; }
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        static PlayGamesPlatform() { Host.Cleared += () => { instance = null; DebugLogEnabled = false; }; }

        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

        public static void InitializeInstance(PlayGamesClientConfiguration config)
        {
            if (instance == null) instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        readonly LocalUser user = new LocalUser();
        readonly Dictionary<string, long> best = new Dictionary<string, long>();
        string defaultLeaderboard;

        PlayGamesPlatform() { }

        public ILocalUser localUser { get { return user; } }

        public void SetDefaultLeaderboardForUI(string leaderboardId) { defaultLeaderboard = leaderboardId; }

        /// <summary>
        /// Keeps only the highest score per board in memory and always reports success, unlike the
        /// plugin, which sends it to Google Play.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            long old;
            if (!best.TryGetValue(board, out old) || score > old) best[board] = score;
            callback?.Invoke(true);
        }

        public void ShowLeaderboardUI()
        {
            long score;
            string text = defaultLeaderboard != null && best.TryGetValue(defaultLeaderboard, out score) ? score.ToString() : "none";
            Debug.Log("Leaderboard " + defaultLeaderboard + ": best score " + text);
        }

        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            /// <summary>
            /// Signs in at once with success, while the plugin's sign-in can fail or be cancelled.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback?.Invoke(true);
            }
        }
    }
}
