/*
 * Carries the user's Allow or Deny answer from the permission popup to MirroringManager.
 */
using System;

namespace ScreenMirrorSink
{
    class PermissionEventHandlerArgs : EventArgs
    {
        internal PermissionEventHandlerArgs(RequestPermission requestPermission)
        {
            Permission = requestPermission;
        }

        public RequestPermission Permission { get; private set; }
    }
}
