/*
 * Drives one mirroring session. When the Wi-Fi Direct controller reports a connected device, it
 * creates a display and a sink, prepares the sink and connects it to that device's IP and port.
 * When the sink reports Connected, a permission popup asks the user: Allow starts streaming and
 * Deny exits the app. Pause, Resume, Stop and Terminate check CurrentState first, and that state
 * changes only when the sink's StateChanged handler runs.
 */
using Tizen;
using Tizen.NUI;
using Multimedia = Tizen.Multimedia;

namespace ScreenMirrorSink
{
    class MirroringManager
    {
        private MirroringSink sink;
        private MirroringDisplay mirroringDisplay;
        /// <summary>
        /// Created in the constructor and kept for the manager's lifetime; it supplies the device
        /// name, IP and port used by SetUpConnection and the popup.
        /// </summary>
        private WifiDirectController controller;

        public MirroringManager()
        {
            controller = new WifiDirectController();
            controller.DeviceConnected += OnDeviceConnected;
        }

        void OnDeviceConnected(object sender, System.EventArgs e)
        {
            Log.Debug(AppConstants.LogTag, "device conneted");

            // Each connected device gets a new display and sink that replace any earlier ones, and
            // SourceConnected is attached before connecting so the Connected transition reaches
            // OnSourceConnected.
            mirroringDisplay = new MirroringDisplay(Window.Instance);
            sink = new MirroringSink();
            sink.SourceConnected += OnSourceConnected;
            StartMirroring();
        }

        void Start()
        {
            // Reached only from the Allow answer; if the sink has left Connected by then,
            // streaming does not start and only an error is logged.
            if(sink.CurrentState == Multimedia.Remoting.ScreenMirroringState.Connected)
            {
                sink.Start();
            }
            else
            {
                Log.Error(AppConstants.LogTag, "Sink is not in connected state, Current State: " + sink.CurrentState);
            }
        }

        void StartMirroring()
        {
            SetUpConnection();
        }

        public void Pause()
        {
            if(sink?.CurrentState == Multimedia.Remoting.ScreenMirroringState.Playing)
            {
                sink.Pause();
            }
            else
            {
                Log.Error(AppConstants.LogTag, "Sink is not in playing state, Current State: " + sink?.CurrentState);
            }
        }

        public void Resume()
        {
            if (sink?.CurrentState == Multimedia.Remoting.ScreenMirroringState.Paused)
            {
                sink.Resume();
            }
        }

        public void Stop()
        {
            if (sink == null)
            {
                return;
            }

            // Disconnect is tried from any connected state, then the state is read again, and
            // Unprepare runs only if the sink has by then reported Disconnected or was only
            // Prepared.
            if(sink.CurrentState == Multimedia.Remoting.ScreenMirroringState.Connected || 
                sink.CurrentState == Multimedia.Remoting.ScreenMirroringState.Playing ||
                sink.CurrentState == Multimedia.Remoting.ScreenMirroringState.Paused)
            {
                Log.Debug(AppConstants.LogTag, "Disconnecting sink");
                sink.Disconnect();
            }

            if(sink.CurrentState == Multimedia.Remoting.ScreenMirroringState.Disconnected ||
                sink.CurrentState == Multimedia.Remoting.ScreenMirroringState.Prepared)
            {
                Log.Debug(AppConstants.LogTag, "Unpreparing sink");
                sink.Unprepare();
            }
        }

        public void Terminate()
        {
            Stop();
            // Wi-Fi Direct is stopped after Stop returns, whatever state the sink ended in.
            controller.StopWifiDirect();
        }

        void OnSourceConnected(object sender, System.EventArgs e)
        {
            Log.Info(AppConstants.LogTag, "Screen Mirroring source connected, now start screen mirroring");

            PermissionPopup popup = new PermissionPopup(controller.ConnectedDeviceName);
            popup.PermissionRequest += OnPermissionRequest;
        }

        /// <summary>
        /// The popup is disposed before the answer is acted on; any value other than Allow or Deny
        /// just closes it.
        /// </summary>
        void OnPermissionRequest(object sender, PermissionEventHandlerArgs e)
        {
            ((PermissionPopup)sender).Dispose();
            if (e.Permission == RequestPermission.Allow)
            {
                Start();
            }
            else if(e.Permission == RequestPermission.Deny)
            {
                Tizen.Applications.Application.Current.Exit(); 
            }
        }

        void SetUpConnection()
        {
            if(sink.CurrentState == Multimedia.Remoting.ScreenMirroringState.Connected)
            {
                Log.Info(AppConstants.LogTag, "Sink is already in connected state");
                return;
            }
            else
            {
                // Prepare and Connect are separate checks: if the change to Prepared has already
                // been reported after Prepare, the same call goes on to connect; otherwise it
                // stops after preparing.
                if (sink.CurrentState == Multimedia.Remoting.ScreenMirroringState.Initialized)
                {
                    Log.Debug(AppConstants.LogTag, "Preparing Sink");
                    sink.Prepare(mirroringDisplay.Display);
                }

                if (sink.CurrentState == Multimedia.Remoting.ScreenMirroringState.Prepared)
                {
                    Log.Debug(AppConstants.LogTag, "Connecting to Source");
                    Log.Debug(AppConstants.LogTag, "Source Ip: " + controller.ConnectedDeviceIp + ":" + controller.ConnectedDevicePort + ", Name: " + controller.ConnectedDeviceName);
                    // Connect does not wait for the connection to finish; the later Connected
                    // state raises SourceConnected, which leads to the permission popup.
                    sink.Connect(controller.ConnectedDeviceIp, (uint)controller.ConnectedDevicePort);
                }
            }
        }
    }
}
