// Stand-in for Google Play Games (GooglePlayGames): set-up only; sign-in goes through UnityEngine.Social.
namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public static class PlayGamesPlatform
    {
        public static bool DebugLogEnabled { get; set; }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
        }

        /// <summary>
        /// Empty here; the plug-in makes Play Games the Social.Active platform.
        /// </summary>
        public static void Activate()
        {
        }
    }
}
