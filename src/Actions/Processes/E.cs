namespace BelveNex.Plugins.SystemPlugin.Actions.Processes
{
    /// <summary>
    /// Enumbraiton of error messages for Processes plugins.
    /// </summary>
    public enum E
    {
        /// <summary>
        /// Process error.
        /// </summary>
        ProcessError = 28020,

        /// <summary>
        /// Process not found.
        /// </summary>
        ProcessNotFound = 28026,

        /// <summary>
        /// Process access denied.
        /// </summary>
        ProcessAccessDenied = 28027,

        /// <summary>
        /// Affinity not correct.
        /// Try Setting it as hexadecimal as value starting form 0x
        /// </summary>
        AffinityNotValid = 32040
    }
}
