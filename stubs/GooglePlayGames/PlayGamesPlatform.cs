// Stand-in for Google Play Games' Unity plugin, no service: the platform is Unity's local social platform under Play Games' names.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        private static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        // Host side: a fresh platform, not active, nobody signed in.
        public static void Reset()
        {
            instance = null;
            Social.Active = new Local();
        }
    }
}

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
