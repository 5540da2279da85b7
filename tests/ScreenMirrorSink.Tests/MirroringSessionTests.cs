/*
 * Drives the sink program through mirroring sessions by typing console commands and checks what it
 * prints. Each script announces a phone peer, then clicks a dialog button, presses keys or pauses
 * and resumes the app. Screen dumps are split on the theme marker, and the log lines are checked
 * in the order the session should produce them.
 */
using Xunit;

namespace ScreenMirrorSink.Tests
{
    public class MirroringSessionTests
    {
        private const string Phone = "peer Phone 127.0.0.1 7236\n";

        [Fact]
        public void AllowPlaysTheConnectedPhoneAndASecondPhoneIsRefused()
        {
            string output = SinkProgram.Run(Phone + "screen\nclick Allow\nscreen\npeer Tablet 127.0.0.2 7236\nscreen\n");

            string[] screens = SinkProgram.Screens(output);
            // Three screen commands give three dumps, and only the first, taken before Allow,
            // shows the mirroring dialog.
            Assert.Equal(3, screens.Length);
            SinkProgram.AssertInOrder(screens[0], "AlertDialog", "TextLabel \"Screen Mirroring\"",
                "TextLabel \"Allow [Phone] to mirror on this device\"", "Button \"Cancel\"", "Button \"Allow\"");
            // After Allow the dialog is gone, and a second peer arriving while playing brings no
            // new dialog.
            Assert.DoesNotContain("AlertDialog", screens[1]);
            Assert.DoesNotContain("AlertDialog", screens[2]);
            SinkProgram.AssertInOrder(output, "State changed: Prepared", "Source Ip: 127.0.0.1:7236, Name: Phone",
                "State changed: Connected", "theme: ", "State changed: Playing", "theme: ", "console: refused Tablet");
            // Besides the refusal line, Tablet never appears followed by a comma, as an accepted
            // source's name would be.
            Assert.DoesNotContain("Tablet,", output);
        }

        [Fact]
        public void CancelEndsTheAppAndShutsTheSinkAndWifiDirectDown()
        {
            string output = SinkProgram.Run(Phone + "click CancelButton\nscreen\n");

            // Cancel ends the app, so the trailing screen command prints nothing, and the sink
            // shuts down before Wi-Fi Direct is deactivated.
            Assert.Empty(SinkProgram.Screens(output));
            SinkProgram.AssertInOrder(output, "State changed: Connected", "State changed: Disconnected",
                "State changed: Initialized", "DiscoveryState: Finished", "DeviceState: Deactivated");
        }

        [Fact]
        public void PauseAndResumeFollowTheAppAndEscapeShutsThePlayingSinkDown()
        {
            string output = SinkProgram.Run("pause\n" + Phone + "click Allow\npause\nresume\nkey Escape\nscreen\n");

            Assert.Empty(SinkProgram.Screens(output));
            // The first pause comes before any peer, so it only logs an empty current state,
            // pinned by the trailing newline; Escape while playing disconnects and then unprepares
            // the sink.
            SinkProgram.AssertInOrder(output, "Sink is not in playing state, Current State: \n", "State changed: Playing",
                "State changed: Paused", "State changed: Playing", "Disconnecting sink", "State changed: Disconnected",
                "Unpreparing sink", "State changed: Initialized", "DeviceState: Deactivated");
        }
    }
}
