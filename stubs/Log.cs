// Stand-in for the Tizen platform (no registry here serves it): Tizen.Log, printing one line a
// message on standard output instead of the platform's log.
using System;

namespace Tizen
{
    public static class Log
    {
        public static void Error(string tag, string message) => Write("E", tag, message);

        public static void Info(string tag, string message) => Write("I", tag, message);

        public static void Debug(string tag, string message) => Write("D", tag, message);

        private static void Write(string level, string tag, string message)
        {
            Console.WriteLine(level + "/" + tag + ": " + message);
        }
    }
}
