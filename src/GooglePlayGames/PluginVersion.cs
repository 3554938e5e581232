namespace GooglePlayGames
{
    /// <summary>
    /// Current version of the Google Play Games plugin, and the minimum
    /// supported version of Google Play Services.
    /// </summary>
    public class PluginVersion
    {
        public const int VersionInt = 2304;
        public const string VersionString = "0.9.00";
        /// <summary>
        /// Minimum Google Play Services version code the plugin supports.
        /// </summary>
        public const long MinGmsCoreVersionCode = 4234030L;
    }
}
