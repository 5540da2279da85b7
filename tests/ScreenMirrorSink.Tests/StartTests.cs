/*
 * Checks that on launch the light theme shows a hidden title bar, and that the sink stays
 * activated and discoverable until Escape ends the program.
 */
using Xunit;

namespace ScreenMirrorSink.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartsWithTheHiddenTitleBarAndTheSinkAdvertisedUntilEscape()
        {
            string output = SinkProgram.Run("screen\nkey Left\nscreen\nkey Escape\nscreen\n");

            string[] screens = SinkProgram.Screens(output);
            // Escape ends the app, so only two dumps exist, and Left leaves the bar hidden.
            Assert.Equal(2, screens.Length);
            Assert.All(screens, screen => Assert.StartsWith("LightTheme\n  " + SinkProgram.HiddenTitleBar, screen));
            SinkProgram.AssertInOrder(output, "DeviceState: Activated", "DiscoveryState: Started", "theme: ", "theme: ", "DeviceState: Deactivated");
        }
    }
}
