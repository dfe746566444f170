// Stand-in for GooglePlayGames.PlayGamesLocalUser (Google Play Games plug-in): the player as the
// Play Games platform sees them; signing in answers at once with PlayGamesPlatform.SignInSucceeds.
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        bool signedIn;

        internal PlayGamesLocalUser() { }

        public bool authenticated => signedIn;

        public void Authenticate(Action<bool> callback)
        {
            signedIn = PlayGamesPlatform.SignInSucceeds;
            if (callback != null) callback(signedIn);
        }
    }
}
