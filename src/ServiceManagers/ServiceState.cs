namespace BelveNex.Plugins.SystemPlugin.ServiceManagers
{
    /// <summary>
    /// The state of a service, with the values the service control manager reports. The names
    /// match ServiceControllerStatus and the WMI state texts without their spaces.
    /// </summary>
    public enum ServiceState
    {
        Unknown = 0,
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7
    }
}
