// Stand-in for Google Play Games' client set-up. There is no sign-in service here: Social's
// stand-in answers every sign-in with false.
using System;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface ISavedGameClient { }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static BasicApi.PlayGamesClientConfiguration configuration;
        public static bool DebugLogEnabled;

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration config) => configuration = config;

        public static void Activate() => Console.WriteLine("Play Games activated");
    }
}
