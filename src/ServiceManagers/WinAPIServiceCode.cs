namespace BelveNex.Plugins.SystemPlugin.ServiceManagers
{
    /// <summary>
    /// Enum to define the type of boot for the service. The boot option will determine whether a service can be stopped
    /// after a system restart.
    /// </summary>
    public enum WinAPIServiceBootType
    {
        /// <summary>
        /// BOOT The service is started by the operating system bootstrap program.
        /// Drivers for devices that have been detected by the operating system are started by the operating system.
        /// Drivers are of the second type if they started at boot even when a corresponding device does not exist.
        /// </summary>
        Boot = 0,

        /// <summary>
        /// SYSTEM The service is started by the operating system after the kernel starts.
        /// By design, this flag must be ignored if the service type is SERVICE_WIN32_OWN_PROCESS,
        /// SERVICE_USER_OWN_PROCESS, SERVICE_WIN32_SHARE_PROCESS, or SERVICE_USER_SHARE_PROCESS.
        /// </summary>
        System = 1,

        /// <summary>
        /// AUTOMATIC The service is started or resumed automatically when the system starts or restarts. 
        /// </summary>
        Automatic = 2,

        /// <summary>
        /// A service started by the service control manager when a process calls the StartService function.
        /// </summary>
        Manual = 3,

        /// <summary>
        /// DISABLED The service is not started automatically after a subsequent system restart.
        /// </summary>
        Disabled = 4
    }

    /// <summary>
    /// The severity of the error if the plugin fails.
    /// </summary>
    public enum WinAPIServiceErrorType
    {
        /// <summary>
        /// IGNORE     0x00000000L     The startup (boot) program logs the error but continues the startup operation.
        /// </summary>
        Ignore = 0,

        /// <summary>
        /// NORMAL 1 (0x00000001)     The startup program logs the error in the event log but continues the startup operation.
        /// </summary>
        Normal = 1,

        /// <summary>
        /// SEVERE 2 (0x00000002)     The startup program logs the error in the event log. If the last-known-good
        /// configuration is being started, the startup operation continues. Otherwise, the system is restarted with the
        /// last-known-good configuration.
        /// </summary>
        Severe = 2,

        /// <summary>
        /// CRITICAL 3 (0x00000003)     The startup program logs the error in the event log, if possible. If the 
        /// last-known-good configuration is being started, the startup operation fails. Otherwise, the system is 
        /// restarted with the last-known-good configuration.
        /// </summary>
        Critical = 3
    }

    /// <summary>
    /// The type of a service, as the service control manager takes it (bit flags).
    /// </summary>
    [System.Flags]
    public enum WinAPIServiceType
    {
        /// <summary>
        /// A device driver.
        /// </summary>
        KernelDriver = 0x1,

        /// <summary>
        /// A file system driver.
        /// </summary>
        FileSystemDriver = 0x2,

        /// <summary>
        /// A service that runs in its own process.
        /// </summary>
        Win32OwnProcess = 0x10,

        /// <summary>
        /// A service that shares a process with other services.
        /// </summary>
        Win32ShareProcess = 0x20,

        /// <summary>
        /// A service that can interact with the desktop.
        /// </summary>
        InteractiveProcess = 0x100
    }
}
