/*
 * Tests title bar sliding, theme switching, broken or missing theme files and peer lookup. The
 * first three tests run the program as a separate process through console scripts. The last builds
 * a WifiDirectController in this process, injects a peer through PlatformConsole.Execute and reads
 * the captured console output.
 */
using System;
using System.IO;
using Tizen.Applications;
using Tizen.Network.WiFiDirect;
using Xunit;

namespace ScreenMirrorSink.Tests
{
    public class TitleBarThemeAndPeerTests
    {
        [Fact]
        public void TouchSlidesTheTitleBarInAndOutAndItsBackButtonEndsTheApp()
        {
            // A touch slides the bar in or out, each wait 600 lets the slide finish, and wait 3200
            // with no touch lets the bar hide again.
            string output = SinkProgram.Run("click BackButton\ntouch\ntouch\nwait 600\nscreen\ntouch\nwait 600\nscreen\n" +
                "touch\nwait 600\nscreen\nwait 3200\nscreen\ntouch\nwait 600\nclick BackButton\nscreen\n");

            // The back button can't be clicked while the bar is hidden.
            Assert.Contains("console: no shown button BackButton", output);
            // A second touch during a running slide must not start another animator alongside it.
            Assert.DoesNotContain("animation: 2 animator(s)", output);
            string[] screens = SinkProgram.Screens(output);
            // There are four dumps, since the final BackButton click ends the app before the last
            // screen command.
            Assert.Equal(4, screens.Length);
            Assert.Contains(SinkProgram.ShownTitleBar, screens[0]);
            Assert.Contains(SinkProgram.HiddenTitleBar, screens[1]);
            Assert.Contains(SinkProgram.ShownTitleBar, screens[2]);
            // The fourth dump, taken after 3200 ms without a touch, shows the bar hidden again.
            Assert.Contains(SinkProgram.HiddenTitleBar, screens[3]);
        }

        [Fact]
        public void OnlyThePlatformsLightAndDarkThemesAreApplied()
        {
            string output = SinkProgram.Run("screen\ntheme org.tizen.default-dark-theme\nscreen\ntheme org.tizen.other-theme\nscreen\n");

            string[] screens = SinkProgram.Screens(output);
            // The first line of each dump is the theme Id, and an unknown theme name leaves the
            // dark theme applied.
            Assert.Equal(new[] { "LightTheme", "DarkTheme", "DarkTheme" }, Array.ConvertAll(screens, screen => screen.Split('\n')[0]));
            Assert.Contains("Theme Changed: LightTheme", output);
        }

        [Fact]
        public void ABrokenOrMissingThemeFileIsLoggedAndTheAppliedThemeStays()
        {
            // Copies the program with only the light theme into a temporary folder, so dark.xaml
            // can be broken or deleted there.
            string folder = Directory.CreateTempSubdirectory().FullName;
            foreach (string file in new[] { "ScreenMirrorSink.dll", "ScreenMirrorSink.deps.json", "ScreenMirrorSink.runtimeconfig.json", "Tizen.dll", "res/themes/light.xaml" })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, file)));
                File.Copy(Path.Combine(AppContext.BaseDirectory, file), Path.Combine(folder, file));
            }
            string dark = Path.Combine(folder, "res/themes/dark.xaml");
            const string lines = "theme org.tizen.default-dark-theme\nscreen\n";

            File.WriteAllText(dark, "<Theme Id=\"DarkTheme\">\n  <Broken>\n</Theme>\n");
            // The parse error is logged with its position, and the screen still shows LightTheme.
            SinkProgram.AssertInOrder(SinkProgram.Run(lines, folder), "XamlParseException, LineNo.3 Pos: 3", "theme: LightTheme");

            File.Delete(dark);
            // A missing dark.xaml is logged as an IOException, and the light theme stays.
            SinkProgram.AssertInOrder(SinkProgram.Run(lines, folder), "IOException: ", "theme: LightTheme");
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TheConnectedPeerIsLookedUpByName()
        {
            StringWriter log = new StringWriter();
            // Output written by this process goes to log, so the ListConnectedPeers listing can be
            // checked.
            Console.SetOut(log);
            WifiDirectController controller = new WifiDirectController();
            // This peer line adds a MAC address, which the controller then reports.
            PlatformConsole.Execute("peer Phone 127.0.0.1 7236 02:00:00:00:00:01");

            WiFiDirectPeer peer = controller.GetConnectedPeer("Phone");
            controller.ListConnectedPeers();
            Assert.Contains("Peer Name: Phone, IP Add: 127.0.0.1, Connected State: True", log.ToString());
            Assert.Equal(("Phone", "127.0.0.1", "02:00:00:00:00:01", 7236),
                (controller.ConnectedDeviceName, controller.ConnectedDeviceIp, controller.ConnectedDeviceMac, controller.ConnectedDevicePort));
            // The peer controller reports the looked-up peer's name and address, with the Source
            // display type.
            WifiDirectPeerController peerController = new WifiDirectPeerController(peer);
            Assert.Equal(("Phone", "127.0.0.1", WiFiDirectDisplayType.Source), (peerController.Name, peerController.IpAddress, peerController.DisplayType));
            // An unknown name yields null, and a null peer is rejected.
            Assert.Null(controller.GetConnectedPeer("Tablet"));
            Assert.Throws<ArgumentNullException>(() => new WifiDirectPeerController(null));
        }
    }
}
