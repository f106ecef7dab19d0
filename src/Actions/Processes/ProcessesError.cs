namespace BelveNex.Plugins.SystemPlugin.Actions.Processes
{
    /// <summary>
    /// Enumeration of error messages for Processes plugins.
    /// </summary>
    public enum ProcessesError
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
