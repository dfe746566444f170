// Stand-in for Unity's default social platform (UnityEngine.SocialPlatforms.Local), active until a
// plug-in such as Google Play Games is activated: here no one can sign in on it.
using System;

namespace UnityEngine.SocialPlatforms
{
    internal sealed class Local : ISocialPlatform
    {
        sealed class NoUser : ILocalUser
        {
            public bool authenticated => false;
            public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
        }

        readonly ILocalUser user = new NoUser();

        public ILocalUser localUser => user;

        public void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(false); }

        public void ShowLeaderboardUI() { }
    }
}
