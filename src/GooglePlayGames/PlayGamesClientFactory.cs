using GooglePlayGames.Android;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames
{
    /// <summary>
    /// Dispenses the right implementations of PlayGames in different platforms.
    /// </summary>
    internal class PlayGamesClientFactory
    {
        /// <summary>
        /// Gets the platform specific Play Games client implementation.
        /// </summary>
        /// <returns>The platform functionality provider.</returns>
        internal static IPlayGamesClient GetPlatformPlayGamesClient()
        {
            // NB: All other IPlayGamesClient implementations shouldn't access
            // Android-specific classes.
            if (Application.isEditor)
            {
                // The editor gets a dummy client so that no Android-specific class is touched
                // outside a device build.
                return new DummyClient();
            }
            // Every non-editor platform gets the Android client, including platforms that are not
            // Android.
            return new AndroidClient();
        }
    }
}
