namespace ScreenMirrorSink
{
    /// <summary>
    /// Request Permission
    /// </summary>
    public enum RequestPermission
    {
        /// <summary>
        /// allowed to all permission
        /// </summary>
        Allow = 0,

        /// <summary>
        /// denied to all permission
        /// </summary>
        Deny = 1
    }
}
