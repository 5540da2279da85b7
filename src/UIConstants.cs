/*
 * Shared read-only UI values: an opaque color and two font-style property maps that views assign
 * to FontStyle. The title label uses NormalLight, for example.
 */
namespace ScreenMirrorSink
{
    using Tizen.NUI;

    /// <summary>
    /// Miscellaneous constants:
    /// Color palette, Property maps
    /// </summary>
    internal class UIConstants
    {
        /// <summary>
        /// The components are the red, green and blue channels as fractions of 255, with full
        /// alpha.
        /// </summary>
        public static readonly Color HEXEEEFF1 = new Color(0.9333f, 0.9373f, 0.945f, 1.0f);
        public static readonly PropertyMap NormalLight = new PropertyMap()
                            .Add("width", new PropertyValue("normal"))
                            .Add("weight", new PropertyValue("light"));
        public static readonly PropertyMap AllNormal = new PropertyMap()
                            .Add("width", new PropertyValue("normal"))
                            .Add("weight", new PropertyValue("normal"))
                            .Add("slant", new PropertyValue("normal"));
    }
}
