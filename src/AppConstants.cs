/*
 * Shared constants: the log tag and the two platform theme ids that Application matches.
 */
namespace ScreenMirrorSink
{
    class AppConstants
    {
        public const string LogTag = "SCREEN_MIRROR";

        public const string LightPlatformThemeId = "org.tizen.default-light-theme";
        public const string DarkPlatformThemeId = "org.tizen.default-dark-theme";
    }
}
