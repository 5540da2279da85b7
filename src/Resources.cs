/*
 * Builds folder paths under the application's resource directory, each ending in a slash, so a
 * file name can be appended directly.
 */
namespace ScreenMirrorSink
{
    public class Resources
    {
        public static string GetImagePath()
        {
            return Tizen.Applications.Application.Current.DirectoryInfo.Resource + "images/";
        }

        public static string GetThemePath()
        {
            return Tizen.Applications.Application.Current.DirectoryInfo.Resource + "themes/";
        }
    }
}
