/*
 * Picks the Play Games client to use on the current platform and holds the plugin's version
 * constants.
 */
namespace GooglePlayGames
{
    internal class PlayGamesClientFactory
    {
        internal static GooglePlayGames.BasicApi.IPlayGamesClient GetPlatformPlayGamesClient()
        {
            // Inside the Unity editor a DummyClient is returned; everywhere else the Android
            // client is used.
            if (UnityEngine.Application.isEditor)
            {
                return new GooglePlayGames.BasicApi.DummyClient();
            }
            return new GooglePlayGames.Android.AndroidClient();
        }
    }

    public class PluginVersion
    {
        public const int VersionInt = 2304;

        public const string VersionString = "0.9.00";

        public const long MinGmsCoreVersionCode = 4234030L;
    }
}
