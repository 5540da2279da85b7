/*
 * Wraps a single non-null WiFiDirectPeer and exposes its name, IP address and display type. Each
 * property is read from the wrapped peer on every access.
 */
using System;
using Tizen.Network.WiFiDirect;

namespace ScreenMirrorSink
{
    internal class WifiDirectPeerController
    {
#pragma warning disable IDE0044
        private WiFiDirectPeer currentPeer;
#pragma warning restore IDE0044
        public WifiDirectPeerController(WiFiDirectPeer peer)
        {
            // Rejecting null here means the property getters never meet a null peer.
            if (peer == null)
            {
                throw new ArgumentNullException("peer", "provided peer is null");
            }
            currentPeer = peer;
        }

        public string Name => currentPeer.Name;


        public string IpAddress => currentPeer.IpAddress;

        public WiFiDirectDisplayType DisplayType => currentPeer.Display;

    }
}
