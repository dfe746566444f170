// Stand-in for GooglePlayGames.PlayGamesPlatform (Google Play Games plug-in). The sign-in service
// is not rebuilt: Authenticate answers with the host's setting SignInSucceeds (false by default,
// as this machine has no Google account), reported scores are kept in memory (best per
// leaderboard), and showing the leaderboard is only counted.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        static PlayGamesClientConfiguration configuration;

        /// <summary>Host: whether the next sign-in succeeds (false by default).</summary>
        public static bool SignInSucceeds { get; set; }

        /// <summary>Host: the best score reported to each leaderboard id while signed in.</summary>
        public static Dictionary<string, long> ReportedScores { get; } = new Dictionary<string, long>();

        /// <summary>Host: how many times the leaderboard UI was shown (only while signed in).</summary>
        public static int LeaderboardShownCount { get; set; }

        public static bool DebugLogEnabled { get; set; }

        readonly PlayGamesLocalUser user;

        PlayGamesPlatform() { user = new PlayGamesLocalUser(); }

        public static void InitializeInstance(PlayGamesClientConfiguration config)
        {
            configuration = config;
            if (instance == null) instance = new PlayGamesPlatform();
        }

        /// <summary>Makes Play Games the platform UnityEngine.Social uses, and returns it.</summary>
        public static PlayGamesPlatform Activate()
        {
            if (instance == null) instance = new PlayGamesPlatform();
            UnityEngine.Social.Active = instance;
            return instance;
        }

        public ILocalUser localUser => user;

        /// <summary>Answers true only when signed in; the best score per leaderboard id is kept.</summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok)
            {
                long best;
                if (!ReportedScores.TryGetValue(board, out best) || score > best) ReportedScores[board] = score;
            }
            if (callback != null) callback(ok);
        }

        /// <summary>Counts the leaderboard as shown; like the plug-in, nothing is shown when not signed in.</summary>
        public void ShowLeaderboardUI()
        {
            if (user.authenticated) LeaderboardShownCount++;
        }

        internal static void ResetStandIn()
        {
            instance = null;
            configuration = null;
            SignInSucceeds = false;
            ReportedScores.Clear();
            LeaderboardShownCount = 0;
            DebugLogEnabled = false;
        }
    }
}
