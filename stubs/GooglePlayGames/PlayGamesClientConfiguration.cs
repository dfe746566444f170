// Stand-in for GooglePlayGames.BasicApi.PlayGamesClientConfiguration (Google Play Games plug-in):
// the sign-in options; kept but not used, as no Google service is reached.
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        internal bool savedGamesEnabled;
        internal bool idTokenRequested;

        public class Builder
        {
            bool savedGames, idToken;

            public Builder EnableSavedGames() { savedGames = true; return this; }

            public Builder RequestIdToken() { idToken = true; return this; }

            public PlayGamesClientConfiguration Build() =>
                new PlayGamesClientConfiguration { savedGamesEnabled = savedGames, idTokenRequested = idToken };
        }
    }
}
