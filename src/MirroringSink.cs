/*
 * Wraps a Tizen ScreenMirroring sink and keeps its own copy of the state, which starts at
 * Initialized and is updated from each StateChanged event. Callers read that copy through
 * CurrentState to decide their next step, and reaching Connected raises SourceConnected. Each
 * operation catches and logs its listed exceptions, so failures never reach the caller and show
 * only in the log and an unchanged state. Connect, Start, Pause and Resume are async void: callers
 * cannot await them, and the outcome is seen only through later state changes.
 */
using System;
using Tizen;
using Multimedia = Tizen.Multimedia;

namespace ScreenMirrorSink
{
    class MirroringSink
    {
        public event EventHandler<EventArgs> SourceConnected;

        private readonly Multimedia.Remoting.ScreenMirroring screenMirroring = new Multimedia.Remoting.ScreenMirroring();
        /// <summary>
        /// Set only in the constructor and in OnScreenMirroringStateChange, never from an
        /// operation's own return or failure.
        /// </summary>
        private Multimedia.Remoting.ScreenMirroringState currentState;

        public MirroringSink()
        {
            currentState = Multimedia.Remoting.ScreenMirroringState.Initialized;
            screenMirroring.StateChanged += OnScreenMirroringStateChange;
            screenMirroring.ErrorOccurred += OnScreenMirroringErrorOccurred;
        }

        /// <summary>
        /// Errors are only logged; currentState is left as it was.
        /// </summary>
        void OnScreenMirroringErrorOccurred(object sender, Multimedia.Remoting.ScreenMirroringErrorOccurredEventArgs e)
        {
            Log.Error(AppConstants.LogTag, "Screen Mirroring error occurred: " + e.Error.ToString());
        }

        void OnScreenMirroringStateChange(object sender, Multimedia.Remoting.ScreenMirroringStateChangedEventArgs e)
        {
            Log.Debug(AppConstants.LogTag, "Screen Mirror State changed: " + e.State.ToString());
            currentState = e.State;
            if (e.State == Multimedia.Remoting.ScreenMirroringState.Connected)
            {
                // Raised on every transition into Connected, not just the first, so each one
                // produces a new permission popup in MirroringManager.
                SourceConnected?.Invoke(this, new EventArgs());
            }
        }

        public Multimedia.Remoting.ScreenMirroringState CurrentState { get => currentState; }

        public void Prepare(Multimedia.Display display)
        {
            try
            {
                // The requested resolution is fixed to R640x360P30; callers cannot choose another.
                screenMirroring.Prepare(display, Multimedia.Remoting.ScreenMirroringResolutions.R640x360P30);
            }
            catch (ArgumentNullException e)
            {
                // This catch must stay before the ArgumentException one, because
                // ArgumentNullException derives from ArgumentException and C# rejects a catch that
                // an earlier one already covers.
                Log.Error(AppConstants.LogTag, "Argument null: " + e.ParamName);
            }
            catch (ObjectDisposedException e)
            {
                Log.Error(AppConstants.LogTag, "Object disposed : " + e.Message);
            }
            catch (InvalidOperationException e)
            {
                Log.Error(AppConstants.LogTag, "Invalid operation null: " + e.Message);
            }
            catch (ArgumentException e)
            {
                Log.Error(AppConstants.LogTag, "Argument exception: " + e.ParamName + ",  " + e.Message);
            }
        }

        /// <summary>
        /// The await sits inside the try, so exceptions from the asynchronous connect are caught
        /// and logged here instead of escaping the async void method.
        /// </summary>
        public async void Connect(string sourceIp, uint port)
        {
            try
            {
                await screenMirroring.ConnectAsync(sourceIp, port);
            }
            catch (UnauthorizedAccessException ex)
            {
                Log.Error(AppConstants.LogTag, "Unauthorized access: " + ex.Message);
            }
            catch (ArgumentNullException ex)
            {
                Log.Error(AppConstants.LogTag, "Argument null: " + ex.ParamName);
            }
            catch (ObjectDisposedException ex)
            {
                Log.Error(AppConstants.LogTag, "Object disposed : " + ex.Message);
            }
            catch (InvalidOperationException ex)
            {
                Log.Error(AppConstants.LogTag, "Invalid operation null: " + ex.Message);
            }
            catch (ArgumentException ex)
            {
                Log.Error(AppConstants.LogTag, "Argument exception: " + ex.ParamName + ",  " + ex.Message);
            }
        }

        /// <summary>
        /// Uses the same pattern as Connect; a successful start is visible only when StateChanged
        /// later reports the new state.
        /// </summary>
        public async void Start()
        {
            try
            {
                await screenMirroring.StartAsync();
            }
            catch (UnauthorizedAccessException ex)
            {
                Log.Error(AppConstants.LogTag, "Unauthorized access: " + ex.Message);
            }
            catch (ObjectDisposedException ex)
            {
                Log.Error(AppConstants.LogTag, "Object disposed : " + ex.Message);
            }
            catch (InvalidOperationException ex)
            {
                Log.Error(AppConstants.LogTag, "Invalid operation null: " + ex.Message);
            }
        }

        public async void Pause()
        {
            try
            {
                await screenMirroring.PauseAsync();
            }
            catch (UnauthorizedAccessException ex)
            {
                Log.Error(AppConstants.LogTag, "Unauthorized access: " + ex.Message);
            }
            catch (ObjectDisposedException ex)
            {
                Log.Error(AppConstants.LogTag, "Object disposed : " + ex.Message);
            }
            catch (InvalidOperationException ex)
            {
                Log.Error(AppConstants.LogTag, "Invalid operation null: " + ex.Message);
            }
        }

        public async void Resume()
        {
            try
            {
                await screenMirroring.ResumeAsync();
            }
            catch (UnauthorizedAccessException ex)
            {
                Log.Error(AppConstants.LogTag, "Unauthorized access: " + ex.Message);
            }
            catch (ObjectDisposedException ex)
            {
                Log.Error(AppConstants.LogTag, "Object disposed : " + ex.Message);
            }
            catch (InvalidOperationException ex)
            {
                Log.Error(AppConstants.LogTag, "Invalid operation null: " + ex.Message);
            }
        }

        /// <summary>
        /// Disconnect and Unprepare are synchronous calls, so MirroringManager.Stop can read
        /// CurrentState right after them, but that value still changes only once StateChanged has
        /// been handled.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                screenMirroring.Disconnect();
            }
            catch (UnauthorizedAccessException e)
            {
                Log.Error(AppConstants.LogTag, "Unauthorized access: " + e.Message);
            }
            catch (ObjectDisposedException e)
            {
                Log.Error(AppConstants.LogTag, "Object disposed : " + e.Message);
            }
            catch (InvalidOperationException e)
            {
                Log.Error(AppConstants.LogTag, "Invalid operation null: " + e.Message);
            }
        }

        public void Unprepare()
        {
            try
            {
                screenMirroring.Unprepare();
            }
            catch (ObjectDisposedException e)
            {
                Log.Error(AppConstants.LogTag, "Object disposed : " + e.Message);
            }
            catch (InvalidOperationException e)
            {
                Log.Error(AppConstants.LogTag, "Invalid operation null: " + e.Message);
            }
        }
    }
}
