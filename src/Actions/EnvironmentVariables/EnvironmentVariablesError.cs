namespace BelveNex.Plugins.SystemPlugin.Actions.EnvironmentVariables
{
    /// <summary>
    /// Errors that may be thrown in Environment variables plugins
    /// </summary>
    public enum EnvironmentVariablesError
    {
        /// <summary>
        /// when environment variable not found 
        /// </summary>
        EnvironmentVariableNotFound = 32000,

        /// <summary>
        /// when environment variable already exist 
        /// </summary>
        EnvironmentVariableExists= 32001,

        /// <summary>
        /// When environment error occured
        /// </summary>
        EnvironmentError = 32002,

        /// <summary>
        /// When provided scope is invalid
        /// </summary>
        InvalidScope = 32003
    }
}
