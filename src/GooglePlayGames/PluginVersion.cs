namespace GooglePlayGames
{
    /// <summary>
    /// This information is intended for developers of this plugin, to
    /// be able to debug problems with the plugin.
    /// </summary>
    public class PluginVersion
    {
        /// <summary>
        /// Version as an int.
        /// </summary>
        public const int VersionInt = 2321;

        /// <summary>
        /// Version as a string.
        /// </summary>
        public const string VersionString = "0.9.11";

        /// <summary>
        /// The minimum version code of the Google Play services APK that supports Play Games.
        /// </summary>
        public const long MinGmsCoreVersionCode = 6111000;
    }
}
