// Stand-in for the Tizen platform (no registry here serves it): a console on standard input, one
// command a line, that plays the platform's part (a phone connecting, a key, a tap, a click, pause,
// resume, a theme change).
using System;
using System.Threading;
using Tizen.NUI;
using Tizen.Network.WiFiDirect;

namespace Tizen.Applications
{
    public static class PlatformConsole
    {
        /// <summary>
        /// Reads standard input on its own thread and hands each line to the main loop; a wait
        /// line holds back the lines after it. The end of input exits the application.
        /// </summary>
        internal static void Start()
        {
            Thread reader = new Thread(() =>
            {
                for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
                {
                    string command = line;
                    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length == 2 && words[0] == "wait" && int.TryParse(words[1], out int milliseconds))
                    {
                        Thread.Sleep(milliseconds);
                    }
                    else
                    {
                        Application.Post(() => Execute(command));
                    }
                }
                Application.Post(() => Application.Current.Exit());
            });
            reader.IsBackground = true;
            reader.Start();
        }

        /// <summary>
        /// Carries out one command; one that is unknown or finds nothing says so.
        /// </summary>
        public static void Execute(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string command = words.Length > 0 ? words[0] + "/" + words.Length : string.Empty;
            string refusal = null;
            switch (command)
            {
                case "peer/4":
                case "peer/5":
                    refusal = int.TryParse(words[3], out int port)
                        ? WiFiDirectManager.Connect(new WiFiDirectPeer(words[1], words[2], port, words.Length == 5 ? words[4] : string.Empty))
                        : "port is not a number: " + words[3];
                    break;
                case "click/2":
                    refusal = Window.Instance.Click(words[1]) ? null : "no shown button " + words[1];
                    break;
                case "touch/1":
                    refusal = Window.Instance.Tap() ? null : "no shown view takes a touch";
                    break;
                case "key/2":
                    Window.Instance.PressKey(words[1]);
                    break;
                case "pause/1":
                    Application.Current.OnPause();
                    break;
                case "resume/1":
                    Application.Current.OnResume();
                    break;
                case "theme/2":
                    ThemeManager.ChangePlatformTheme(words[1]);
                    break;
                case "screen/1":
                    Window.Instance.Print();
                    break;
                default:
                    refusal = "unknown command: " + line;
                    break;
            }
            if (refusal != null)
            {
                Console.WriteLine("console: " + refusal);
            }
        }
    }
}
