using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace ScreenMirrorSink.Tests
{
    /// <summary>
    /// Starts the program as a user does and reads what it prints.
    /// </summary>
    internal static class SinkProgram
    {
        public const string HiddenTitleBar = "TitleBarView \"TitleBarView\" y=0\n    View \"\" y=-120 hidden\n";
        public const string ShownTitleBar = "TitleBarView \"TitleBarView\" y=0\n    View \"\" y=0\n";

        /// <summary>
        /// Types the lines into the program in folder (the tests' own by default) and returns all it
        /// printed once it has ended.
        /// </summary>
        public static string Run(string lines, string folder = null)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            start.ArgumentList.Add(Path.Combine(folder ?? AppContext.BaseDirectory, "ScreenMirrorSink.dll"));
            using (Process process = Process.Start(start))
            {
                Task<string> output = process.StandardOutput.ReadToEndAsync();
                process.StandardInput.Write(lines);
                process.StandardInput.Close();
                Assert.True(process.WaitForExit(30000), "the program did not end");
                return output.Result;
            }
        }

        /// <summary>
        /// What each screen command printed, from the theme's Id on.
        /// </summary>
        public static string[] Screens(string output)
        {
            return output.Split("theme: ").Skip(1).ToArray();
        }

        public static void AssertInOrder(string output, params string[] parts)
        {
            int at = 0;
            foreach (string part in parts)
            {
                at = output.IndexOf(part, at, StringComparison.Ordinal);
                Assert.True(at >= 0, "'" + part + "' is missing or out of order in:\n" + output);
                at += part.Length;
            }
        }
    }
}
