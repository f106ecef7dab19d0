namespace BelveNex.Plugins.SystemPlugin.Actions
{
    /// <summary>
    /// System Time Errors
    /// </summary>
    public enum SystemTimeError
    {
        /// <summary>
        /// Server does not respond
        /// </summary>
        ServerNoRespond= 38012,
    } 
}
