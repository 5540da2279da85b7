// Stand-in for the Tizen platform (no registry here serves it): the application lifecycle and its
// main loop, which handles one event at a time on the thread that called Run.
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Tizen.Applications
{
    public class DirectoryInfo
    {
        /// <summary>
        /// The program's folder plus res/.
        /// </summary>
        public string Resource => AppContext.BaseDirectory + "res/";
    }

    public class Application
    {
        private static readonly BlockingCollection<Action> events = new BlockingCollection<Action>();
        private bool exiting;

        public static Application Current { get; private set; }

        public DirectoryInfo DirectoryInfo { get; } = new DirectoryInfo();

        protected virtual void OnCreate()
        {
        }

        protected internal virtual void OnPause()
        {
        }

        protected internal virtual void OnResume()
        {
        }

        protected virtual void OnTerminate()
        {
        }

        /// <summary>
        /// Calls OnCreate, then handles events until Exit is called or standard input ends, then
        /// calls OnTerminate.
        /// </summary>
        public void Run(string[] args)
        {
            Current = this;
            SynchronizationContext.SetSynchronizationContext(new MainLoopContext());
            OnCreate();
            PlatformConsole.Start();
            while (!exiting)
            {
                events.Take()();
            }
            OnTerminate();
        }

        public void Exit()
        {
            exiting = true;
        }

        internal static void Post(Action action)
        {
            events.Add(action);
        }

        internal static void Post(Action action, int delayMilliseconds)
        {
            Task.Delay(delayMilliseconds).ContinueWith(_ => Post(action));
        }

        /// <summary>
        /// Runs awaited continuations on the main loop.
        /// </summary>
        private class MainLoopContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback callback, object state)
            {
                Application.Post(() => callback(state));
            }
        }
    }
}

namespace Tizen.NUI
{
    [Flags]
    public enum ThemeOptions
    {
        None = 0,
        PlatformThemeEnabled = 1
    }

    public class NUIApplication : Tizen.Applications.Application
    {
        public NUIApplication(ThemeOptions option)
        {
            ThemeManager.PlatformThemeEnabled = option.HasFlag(ThemeOptions.PlatformThemeEnabled);
        }
    }
}
