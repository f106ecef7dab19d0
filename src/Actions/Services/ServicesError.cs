namespace BelveNex.Plugins.SystemPlugin.Actions.Services
{
    /// <summary>
    /// Class for services errors thrown by services plugins 
    /// </summary>
    public enum ServicesError
    {
        /// <summary>
        /// Access is denied to perform the operation
        /// </summary>
        AccessDenied = 20071,

        /// <summary>
        /// A service with the same name already exists.
        /// </summary>
        DuplicateServiceName = 20076,

        ///<summary>
        ///The specified service already exists.
        ///</summary>
        ServiceExists = 20081,

        /// <summary>
        /// The service cannot accept pause requests in its current state.
        /// </summary>
        CannotPause = 20085,

        /// <summary>
        /// Cannot remove the service because it has a dependent service.
        /// </summary>
        CannotRemove = 20086,

        /// <summary>
        /// The service cannot accept resume pending requests in its current state
        /// </summary>
        CannotResume = 20087,

        /// <summary>
        /// Cannot start the service because it is disabled or because it has no enabled devices associated with it. Check Device Manager.
        /// </summary>
        CannotStart = 20088,

        /// <summary>
        /// Cannot stop the service because it is currently executing a task such as COMMIT or ROLLBACK.
        /// </summary>
        CannotStop = 20089,

        /// <summary>
        /// The specified service does not exist as an installed service.
        /// </summary>
        ServiceNotFound = 20091,

        /// <summary>
        /// Cannot disable or stop the service because it has running dependent services.
        /// </summary>
        ServiceHasRunningDependents = 20092,

        /// <summary>
        /// The service is disabled.
        /// </summary>
        ServiceDisabled = 20105,

        /// <summary>
        /// CannotInstall
        /// </summary>
        CannotInstall = 20108,

        /// <summary>
        /// Returned by win api 
        /// </summary>
        WinApiError = 32020,

        /// <summary>
        /// not able to open SCM(ServiceControlManager)
        /// </summary>
        CannotOpenScm = 32021,

        /// <summary>
        /// not able to open service handle 
        /// </summary>
        CannotOpenService = 32022,

        /// <summary>
        /// not able to query service status
        /// </summary>
        StatusQueryFailed = 32023,

        /// <summary>
        /// not able to get status in defined time
        /// </summary>
        TimedOut = 32024,

        /// <summary>
        /// remote services are not supported
        /// </summary>
        CannotRemote = 32025,

        /// <summary>
        /// Invalid service account is defined 
        /// </summary>
        InvalidServiceAccount = 32026,

        /// <summary>
        /// Invalid service type is defined
        /// </summary>
        InvalidServiceType = 32027,

        /// <summary>
        /// Invalid error severity type is defined
        /// </summary>
        InvalidErrorSeverityType = 32028,

        /// <summary>
        /// Invalid service run type is defined 
        /// </summary>
        InvalidRunType = 32029,
    }
}
