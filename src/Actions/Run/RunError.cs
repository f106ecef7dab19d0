namespace BelveNex.Plugins.SystemPlugin.Actions.Run
{
    /// <summary>
    /// Run Plugin Errors
    /// </summary>
    public enum RunError
    {
        /// <summary>
        /// File already exists  
        /// </summary>
        FileAlreadyExists = 20312,

        /// <summary>
        /// File cannot be created
        /// </summary>
        FileCannotBeCreated = 20040,

        /// <summary>
        /// cannot attach to process
        /// </summary>
        CannotAttachToProcess = 20183,

        /// <summary>
        /// cannot start New process
        /// </summary>
        CannotCreateProcess = 20122,

        /// <summary>
        /// Cannot find the specified file
        /// </summary>
        CannotFindFile = 20038,       
    }
}
