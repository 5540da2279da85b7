// Stand-in for the Tizen platform (no registry here serves it): the Wi-Fi Direct radio. It keeps
// the display settings and the connected peers; the console's peer command plays a source that
// connects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Tizen.Network.WiFiDirect
{
    public enum WiFiDirectError
    {
        None
    }

    public enum WiFiDirectDeviceState
    {
        Activated,
        Deactivated
    }

    public enum WiFiDirectDiscoveryState
    {
        Started,
        Finished,
        Found
    }

    public enum WiFiDirectConnectionState
    {
        ConnectionRsp
    }

    public enum WiFiDirectState
    {
        Connected
    }

    public enum WiFiDirectDisplayType
    {
        Source,
        PrimarySink,
        SecondarySink,
        Dual
    }

    public enum WiFiDirectDiscoveryChannel
    {
        FullScan
    }

    public class WiFiDirectPeer
    {
        internal WiFiDirectPeer(string name, string ipAddress, int port, string macAddress)
        {
            Name = name;
            IpAddress = ipAddress;
            Port = port;
            MacAddress = macAddress;
        }

        public string Name { get; }

        public string IpAddress { get; }

        public string MacAddress { get; }

        public int Port { get; }

        public WiFiDirectDisplayType Display => WiFiDirectDisplayType.Source;

        public bool IsConnected { get; internal set; }
    }

    public class DeviceStateChangedEventArgs : EventArgs
    {
        internal DeviceStateChangedEventArgs(WiFiDirectDeviceState deviceState)
        {
            DeviceState = deviceState;
        }

        /// <summary>
        /// Error is always None on each of these event arguments in this stub. The platform sets it
        /// to the failure that the event reports.
        /// </summary>
        public WiFiDirectError Error => WiFiDirectError.None;

        public WiFiDirectDeviceState DeviceState { get; }
    }

    public class DiscoveryStateChangedEventArgs : EventArgs
    {
        internal DiscoveryStateChangedEventArgs(WiFiDirectDiscoveryState discoveryState)
        {
            DiscoveryState = discoveryState;
        }

        public WiFiDirectError Error => WiFiDirectError.None;

        public WiFiDirectDiscoveryState DiscoveryState { get; }
    }

    public class PeerFoundEventArgs : EventArgs
    {
        internal PeerFoundEventArgs(WiFiDirectPeer peer)
        {
            Peer = peer;
        }

        public WiFiDirectError Error => WiFiDirectError.None;

        public WiFiDirectDiscoveryState DiscoveryState => WiFiDirectDiscoveryState.Found;

        public WiFiDirectPeer Peer { get; }
    }

    public class ConnectionStatusChangedEventArgs : EventArgs
    {
        public WiFiDirectError Error => WiFiDirectError.None;

        /// <summary>
        /// This is fixed at ConnectionRsp here. On the platform, it tells which step of the
        /// connection the event reports.
        /// </summary>
        public WiFiDirectConnectionState ConnectionState => WiFiDirectConnectionState.ConnectionRsp;
    }

    public class StateChangedEventArgs : EventArgs
    {
        public WiFiDirectState State => WiFiDirectState.Connected;
    }

    public static class WiFiDirectManager
    {
        private static readonly List<WiFiDirectPeer> connectedPeers = new List<WiFiDirectPeer>();
        private static bool activated;
        private static bool displayInitialized;
        private static bool displayAvailable;
        private static WiFiDirectDisplayType displayType = WiFiDirectDisplayType.Source;

        public static event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;
        public static event EventHandler<DiscoveryStateChangedEventArgs> DiscoveryStateChanged;
        public static event EventHandler<PeerFoundEventArgs> PeerFound;
        public static event EventHandler<ConnectionStatusChangedEventArgs> ConnectionStatusChanged;
        public static event EventHandler<StateChangedEventArgs> StateChanged;

        public static bool IsDiscoverable { get; private set; }

        public static int GroupOwnerIntent { get; set; }

        public static int MaxClients { get; set; }

        /// <summary>
        /// DeviceStateChanged is raised inside the call here. On the platform, activation finishes
        /// later and the event comes from its callback.
        /// </summary>
        public static void Activate()
        {
            activated = true;
            DeviceStateChanged?.Invoke(null, new DeviceStateChangedEventArgs(WiFiDirectDeviceState.Activated));
        }

        /// <summary>
        /// Turns the radio off, which ends discovery and drops the peers.
        /// </summary>
        public static void Deactivate()
        {
            activated = false;
            IsDiscoverable = false;
            connectedPeers.ForEach(peer => peer.IsConnected = false);
            connectedPeers.Clear();
            DeviceStateChanged?.Invoke(null, new DeviceStateChangedEventArgs(WiFiDirectDeviceState.Deactivated));
        }

        public static void InitDisplay()
        {
            displayInitialized = true;
        }

        public static void DeinitDisplay()
        {
            displayInitialized = false;
            displayAvailable = false;
            displayType = WiFiDirectDisplayType.Source;
        }

        public static void SetDisplayAvailability(bool isAvailable)
        {
            displayAvailable = isAvailable;
        }

        /// <summary>
        /// Port and hdcp are ignored here, while the platform passes them on to its Wi-Fi Display
        /// settings.
        /// </summary>
        public static void SetDisplay(WiFiDirectDisplayType type, int port, int hdcp)
        {
            displayType = type;
        }

        /// <summary>
        /// listenOnly, duration and channel are ignored here, so discovery lasts until
        /// CancelDiscovery or Deactivate. The platform ends discovery after duration seconds with a
        /// Finished event.
        /// </summary>
        public static void StartDiscovery(bool listenOnly, int duration, WiFiDirectDiscoveryChannel channel)
        {
            IsDiscoverable = true;
            DiscoveryStateChanged?.Invoke(null, new DiscoveryStateChangedEventArgs(WiFiDirectDiscoveryState.Started));
        }

        public static void CancelDiscovery()
        {
            IsDiscoverable = false;
            DiscoveryStateChanged?.Invoke(null, new DiscoveryStateChangedEventArgs(WiFiDirectDiscoveryState.Finished));
        }

        public static IEnumerable<WiFiDirectPeer> GetConnectedPeers()
        {
            return connectedPeers.ToList();
        }

        /// <summary>
        /// A source connects: it is found, connects and is listed. Returns why it is refused, or
        /// null.
        /// </summary>
        internal static string Connect(WiFiDirectPeer peer)
        {
            if (!activated || !IsDiscoverable || !displayInitialized || !displayAvailable || displayType == WiFiDirectDisplayType.Source)
            {
                return "refused " + peer.Name + ": the device is not discoverable as a display sink";
            }
            if (connectedPeers.Count >= MaxClients)
            {
                return "refused " + peer.Name + ": " + MaxClients + " of " + MaxClients + " clients are connected";
            }
            PeerFound?.Invoke(null, new PeerFoundEventArgs(peer));
            peer.IsConnected = true;
            connectedPeers.Add(peer);
            ConnectionStatusChanged?.Invoke(null, new ConnectionStatusChangedEventArgs());
            StateChanged?.Invoke(null, new StateChangedEventArgs());
            return null;
        }
    }
}
