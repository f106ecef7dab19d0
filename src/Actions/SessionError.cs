namespace BelveNex.Plugins.SystemPlugin.Actions
{
    /// <summary>
    /// Class to store all errors which are thrown 
    /// by Session plugin
    /// </summary>
    public enum SessionError
    {
        /// <summary>
        /// Before performing the operation, machine is not connected
        /// </summary>  
        MachinenotConnected = 38011,
        /// <summary>
        /// when we try to redirect existing admin user
        /// </summary>
        AdminUser = 38012
    }
}
