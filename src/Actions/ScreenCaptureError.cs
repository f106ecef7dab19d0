namespace BelveNex.Plugins.SystemPlugin.Actions
{
    /// <summary>
    /// Capture Screen Plugin errors
    /// </summary>
    public enum ScreenCaptureError : int
    {
        /// <summary>
        /// File not exist error
        /// </summary>
        FileNotExist = 28010,        
        /// <summary>
        /// File already exist error
        /// </summary>
        FileAlreadyExist = 28022,      
        /// <summary>
        /// Desktop not found error
        /// </summary>
        DesktopNotFound = 28021,
        /// <summary>
        /// Directory not exist error
        /// </summary>
        DirectoryNotExist = 28011,
        /// <summary>
        /// Access denied error
        /// </summary>
        AccessDenied = 28012,
        /// <summary>
        /// Integer value error
        /// </summary>
        IntegerValue = 28013,
        /// <summary>
        /// Out of range error
        /// </summary>
        OutofRange = 28014
    }
}
