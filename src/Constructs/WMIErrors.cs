namespace BelveNex.Plugins.SystemPlugin.Constructs
{
    /// <summary>
    /// WMI failure codes, numbered from 45000 so they stay apart from the other plugin error
    /// ranges; codes 45003 and 45004 separate a query that returned nothing from a single null
    /// value.
    /// </summary>
    public enum WMIErrors
    {
        /// <summary>
        /// Access to WMI is denied. Try with administrator privelleges
        /// </summary>
        AccessDenied = 45000,

        /// <summary>
        /// Error in WMI connection
        /// </summary>
        SetConnection = 45001,

        /// <summary>
        /// WMI cannot connect to remote machine.
        /// </summary>
        CannotRemote = 45002,

        /// <summary>
        /// WMI query returned null
        /// </summary>
        QueryReturnedNull =45003,

        /// <summary>
        /// null value 
        /// </summary>
        NullValue =45004,

        /// <summary>
        /// Invalid query string 
        /// </summary>
        InvalidQuery = 45005
    }
}
