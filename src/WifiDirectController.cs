/*
 * Turns on Wi-Fi Direct and sets the device up as a display sink, then records which peers
 * connect. The constructor subscribes to WiFiDirectManager events and then requests activation.
 * Once the device reports Activated, SetupWifiDirectDisplay configures the display and starts
 * discovery. When the state becomes Connected, the connected peers are copied into peerInfoList
 * and DeviceConnected is raised. The ConnectedDevice properties read the first entry of that list.
 * StopWifiDirect undoes the setup.
 */
using System;
using System.Collections.Generic;
using Tizen;
using Tizen.Network.WiFiDirect;

namespace ScreenMirrorSink
{
    internal class WifiDirectController
    {
        /// <summary>
        /// Holds the peers copied at the most recent Connected state. It is replaced as a whole on
        /// each such change, and only its first entry is read.
        /// </summary>
        private List<PeerInfo> peerInfoList;

        public event EventHandler<EventArgs> DeviceConnected;
        public WifiDirectController()
        {
            WiFiDirectManager.DeviceStateChanged += OnDeviceStateChanged;
            WiFiDirectManager.ConnectionStatusChanged += OnConnectionStatusChanged;
            WiFiDirectManager.DiscoveryStateChanged += OnDiscoveryStateChanged;
            WiFiDirectManager.StateChanged += OnStateChanged;
            WiFiDirectManager.PeerFound += OnPeerFound;

            // Activation is asynchronous; display setup happens in OnDeviceStateChanged when the
            // Activated state arrives.
            WiFiDirectManager.Activate();
            peerInfoList = new List<PeerInfo>();
        }

        /// <summary>
        /// Keeps the name, address and port read when the connection happened, so later property
        /// reads do not query the manager.
        /// </summary>
        private struct PeerInfo
        {
            public PeerInfo(WiFiDirectPeer peer)
            {
                Name = peer.Name;
                IpAddress = peer.IpAddress;
                MacAddress = peer.MacAddress;
                Port = peer.Port;
            }
            public string Name { get; private set; }
            public string IpAddress { get; private set; }
            public string MacAddress { get; private set; }
            public int Port { get; private set; }
        }
        /// <summary>
        /// Gives an empty string until a Connected state has filled the list. The IP and MAC
        /// properties do the same.
        /// </summary>
        public string ConnectedDeviceName
        {
            get
            {
                if (peerInfoList.Count > 0)
                {
                    return peerInfoList[0].Name;
                }
                return string.Empty;
            }
        }

        public string ConnectedDeviceIp
        {
            get
            {
                if (peerInfoList.Count > 0)
                {
                    return peerInfoList[0].IpAddress;
                }
                return string.Empty;
            }
        }

        public string ConnectedDeviceMac
        {
            get
            {
                if (peerInfoList.Count > 0)
                {
                    return peerInfoList[0].MacAddress;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Gives -1 when no peer has been recorded, since an int has no empty value.
        /// </summary>
        public int ConnectedDevicePort
        {
            get
            {
                if (peerInfoList.Count > 0)
                {
                    return peerInfoList[0].Port;
                }
                return -1;
            }
        }

        public void ListConnectedPeers()
        {
            IEnumerable<WiFiDirectPeer> peers = GetConnectDeviceList();
            foreach (WiFiDirectPeer peer in peers)
            {
                Log.Error(AppConstants.LogTag, "Peer Name: " + peer.Name + ", IP Add: " + peer.IpAddress + ", Connected State: " + peer.IsConnected);
            }
        }

        /// <summary>
        /// Searches the manager's current connected peers, not the cached list, and compares names
        /// exactly. It returns the first match, or null when no peer has that name.
        /// </summary>
        public WiFiDirectPeer GetConnectedPeer(string name)
        {
            IEnumerable<WiFiDirectPeer> peers = GetConnectDeviceList();
            foreach (WiFiDirectPeer peer in peers)
            {
                if (peer.Name == name) return peer;
            }
            return null;
        }

        /// <summary>
        /// The display is deinitialized first, and discovery is cancelled only while discoverable,
        /// before Wi-Fi Direct is turned off.
        /// </summary>
        public void StopWifiDirect()
        {
            WiFiDirectManager.DeinitDisplay();
            if (WiFiDirectManager.IsDiscoverable)
            {
                WiFiDirectManager.CancelDiscovery();
            }
            WiFiDirectManager.Deactivate();
        }

        private void OnPeerFound(object sender, PeerFoundEventArgs e)
        {
            Log.Error(AppConstants.LogTag, "Peer Found Error: " + e.Error);
            Log.Error(AppConstants.LogTag, "DiscoveryState: " + e.DiscoveryState);
            // The peer's fields are read only when no error was reported.
            if (e.Error == WiFiDirectError.None)
            {
                Log.Error(AppConstants.LogTag, e.Peer.Name +", " + e.Peer.IpAddress + ", " + e.Peer.MacAddress + ", " + e.Peer.IsConnected);
            }
        }

        private void OnStateChanged(object sender, StateChangedEventArgs e)
        {
            Log.Error(AppConstants.LogTag, "Current State: " + e.State);
            if (e.State == WiFiDirectState.Connected) {
                IEnumerable<WiFiDirectPeer> peers = WiFiDirectManager.GetConnectedPeers();
                // The list is cleared before it is filled, so a peer that has since left is not
                // kept. The event is raised even when no peers were returned.
                peerInfoList.Clear();
                foreach (WiFiDirectPeer peer in peers) {
                    peerInfoList.Add(new PeerInfo(peer));
                }
                Log.Info(AppConstants.LogTag, "Connected peer count: " + peerInfoList.Count);
                DeviceConnected?.Invoke(this, new EventArgs());
            }
        }

        private void OnDiscoveryStateChanged(object sender, DiscoveryStateChangedEventArgs e)
        {
            Log.Error(AppConstants.LogTag, "Discovery Error: " + e.Error);
            Log.Error(AppConstants.LogTag, "DiscoveryState: " + e.DiscoveryState);
        }

        private void OnConnectionStatusChanged(object sender, ConnectionStatusChangedEventArgs e)
        {
            Log.Error(AppConstants.LogTag, "Connection Error: "+ e.Error);
            Log.Error(AppConstants.LogTag, "Connection State: " + e.ConnectionState);
        }

        private void OnDeviceStateChanged(object sender, DeviceStateChangedEventArgs e)
        {
            Log.Error(AppConstants.LogTag, "DeviceState Error: " + e.Error);
            Log.Error(AppConstants.LogTag, "DeviceState: " + e.DeviceState);

            if (e.DeviceState == WiFiDirectDeviceState.Activated)
            {
                Log.Info(AppConstants.LogTag, "Start setting up wifi direct display");
                SetupWifiDirectDisplay();
            }
        }

        /// <summary>
        /// Each step runs in order inside one try block, so if one of them throws, the rest are
        /// skipped. If InitDisplay fails, for example, discovery never starts. The three caught
        /// exception types are logged and not rethrown to the event handler.
        /// </summary>
        private void SetupWifiDirectDisplay()
        {
            try
            {
                WiFiDirectManager.InitDisplay();
                WiFiDirectManager.SetDisplayAvailability(true);
                WiFiDirectManager.SetDisplay(WiFiDirectDisplayType.PrimarySink, 2022, 0);
                // A low group-owner intent together with a single allowed client lets one source
                // take part in the group at a time.
                WiFiDirectManager.GroupOwnerIntent = 1;
                WiFiDirectManager.MaxClients = 1;
                WiFiDirectManager.StartDiscovery(false, 100, WiFiDirectDiscoveryChannel.FullScan);
            }
            catch (InvalidOperationException e)
            {
                Log.Error(AppConstants.LogTag, "Invalid operation null: " + e.Message);
            }
            catch (UnauthorizedAccessException e)
            {
                Log.Error(AppConstants.LogTag, "Unauthorized access: " + e.Message);
            }
            catch (NotSupportedException e)
            {
                Log.Error(AppConstants.LogTag, "Not supported access: " + e.Message);
            }
        }
        private IEnumerable<WiFiDirectPeer> GetConnectDeviceList()
        {
            return WiFiDirectManager.GetConnectedPeers();
        }
    }
}
