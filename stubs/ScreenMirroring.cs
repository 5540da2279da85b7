// Stand-in for the Tizen platform (no registry here serves it): the multimedia display and the
// screen-mirroring sink, as a state machine that raises StateChanged inside each call that changes
// the state. No stream is received or rendered.
using System;
using System.Threading.Tasks;
using Tizen.NUI;

namespace Tizen.Multimedia
{
    public class Display
    {
        private readonly Window window;

        public Display(Window window)
        {
            this.window = window;
        }
    }
}

namespace Tizen.Multimedia.Remoting
{
    public enum ScreenMirroringState
    {
        Initialized,
        Prepared,
        Connected,
        Playing,
        Paused,
        Disconnected
    }

    [Flags]
    public enum ScreenMirroringResolutions
    {
        R640x360P30 = 8
    }

    public enum ScreenMirroringError
    {
        InvalidOperation
    }

    public class ScreenMirroringStateChangedEventArgs : EventArgs
    {
        internal ScreenMirroringStateChangedEventArgs(ScreenMirroringState state)
        {
            State = state;
        }

        public ScreenMirroringState State { get; }
    }

    public class ScreenMirroringErrorOccurredEventArgs : EventArgs
    {
        public ScreenMirroringError Error { get; }
    }

    public class ScreenMirroring
    {
        private ScreenMirroringState state = ScreenMirroringState.Initialized;

        public event EventHandler<ScreenMirroringStateChangedEventArgs> StateChanged;

        // Raised by the platform on a streaming error; this stand-in receives no stream.
#pragma warning disable CS0067
        public event EventHandler<ScreenMirroringErrorOccurredEventArgs> ErrorOccurred;
#pragma warning restore CS0067

        /// <summary>
        /// The resolutions argument is ignored here, while the platform sink uses it to set the
        /// resolutions it accepts. Only a null display is checked.
        /// </summary>
        public void Prepare(Display display, ScreenMirroringResolutions resolutions)
        {
            if (display == null)
            {
                throw new ArgumentNullException(nameof(display));
            }
            Move(ScreenMirroringState.Prepared, ScreenMirroringState.Initialized);
        }

        /// <summary>
        /// The task returned here has already completed by the time the state has moved. The
        /// platform's task completes only once the source has actually connected.
        /// </summary>
        public Task ConnectAsync(string sourceIp, uint port)
        {
            if (sourceIp == null)
            {
                throw new ArgumentNullException(nameof(sourceIp));
            }
            if (sourceIp.Length == 0)
            {
                throw new ArgumentException("The source IP address is empty.", nameof(sourceIp));
            }
            if (port > 65535)
            {
                throw new ArgumentException("The port is over 65535.", nameof(port));
            }
            return Move(ScreenMirroringState.Connected, ScreenMirroringState.Prepared);
        }

        public Task StartAsync() => Move(ScreenMirroringState.Playing, ScreenMirroringState.Connected);

        public Task PauseAsync() => Move(ScreenMirroringState.Paused, ScreenMirroringState.Playing);

        public Task ResumeAsync() => Move(ScreenMirroringState.Playing, ScreenMirroringState.Paused);

        public void Disconnect()
        {
            Move(ScreenMirroringState.Disconnected, ScreenMirroringState.Connected, ScreenMirroringState.Playing, ScreenMirroringState.Paused);
        }

        public void Unprepare()
        {
            Move(ScreenMirroringState.Initialized, ScreenMirroringState.Prepared, ScreenMirroringState.Disconnected);
        }

        private Task Move(ScreenMirroringState to, params ScreenMirroringState[] from)
        {
            if (Array.IndexOf(from, state) < 0)
            {
                throw new InvalidOperationException("Screen mirroring is " + state + ", not " + string.Join(" or ", from) + ".");
            }
            state = to;
            StateChanged?.Invoke(this, new ScreenMirroringStateChangedEventArgs(to));
            return Task.CompletedTask;
        }
    }
}
