// Stand-in for UnityEngine.SocialPlatforms.ISocialPlatform: what UnityEngine.Social forwards to.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }
}
