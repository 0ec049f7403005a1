// Stand-in for the Google Play Games plugin (GooglePlayGames, GooglePlayGames.BasicApi): it only
// records the configuration; sign-in goes through UnityEngine.Social.localUser, which never signs in.
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        private readonly bool savedGames;
        private PlayGamesClientConfiguration(bool savedGames) { this.savedGames = savedGames; }

        public override string ToString() { return "PlayGamesClientConfiguration(savedGames=" + savedGames + ")"; }

        public class Builder
        {
            private bool savedGames;
            public Builder EnableSavedGames() { savedGames = true; return this; }
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(savedGames); }
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform
    {
        private static PlayGamesClientConfiguration configuration;
        private static PlayGamesPlatform instance;
        private PlayGamesPlatform() { }

        public static bool DebugLogEnabled { get; set; }

        public static void InitializeInstance(PlayGamesClientConfiguration config) { configuration = config; }

        /// <summary>
        /// The real plugin's Activate also installs the platform as Social.Active, so
        /// Social.localUser signs in through Play Games; this stub only creates the instance and
        /// logs.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            if (instance == null) instance = new PlayGamesPlatform();
            if (DebugLogEnabled) UnityEngine.Debug.Log("PlayGamesPlatform: activated with " + configuration);
            return instance;
        }
    }
}
