// Stand-in for UnityEngine.Social: forwards to the active social platform (Google Play Games once
// PlayGamesPlatform.Activate() has run; before that, a local platform where no one is signed in).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;
        static readonly ISocialPlatform local = new Local();

        /// <summary>The platform Social forwards to (null: back to the local one).</summary>
        public static ISocialPlatform Active
        {
            get { return active ?? local; }
            set { active = value; }
        }

        public static ILocalUser localUser => Active.localUser;

        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);

        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}
