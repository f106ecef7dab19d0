using System;
using BelveNex.Resources.Plugins.SystemPlugin;
using BelveNex.Utilities.Common;

namespace BelveNex.Plugins.SystemPlugin.Actions.Run
{
    /// <summary>
    /// Different type of application run types
    /// </summary>
    [Serializable]
    public enum ApplicationRunType
    {
        /// <summary>
        /// window application 
        /// </summary>
        [EnumMarkup(ResourceClass = typeof (R))]
        WindowsApp = 0,
        /// <summary>
        /// Application file type Document
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(R))]
        Document = 1,
        /// <summary>
        /// Application file type console application
        /// </summary>
        [EnumMarkup(ResourceClass = typeof(R))]
        ConsoleApp = 2,
    }

    /// <summary>
    /// Post run operation enumeration
    /// </summary>
    [Serializable]
    public enum PostRunAction
    {
        /// <summary>
        /// dont wait option after run
        /// </summary>
        DontWait ,
        /// <summary>
        /// wait for input in run application
        /// </summary>
        WaitForInput,

        /// <summary>
        /// wait for the application to end
        /// </summary>
        WaitForEnd
    };

    /// <summary>
    /// Time type enumeration
    /// </summary>
    [Serializable]
    public enum TimeScaleType
    {
        /// <summary>
        /// wait time in millisecond
        /// </summary>
        [EnumMarkup(Parameter = "milliseconds", ResourceClass = typeof(BelveNex.Resources.Plugins.Common.R))]
        Milliseconds = 0,

        /// <summary>
        /// wait time in second
        /// </summary>
        [EnumMarkup(Parameter = "seconds", ResourceClass = typeof(BelveNex.Resources.Plugins.Common.R))]
        Seconds = 1,

        /// <summary>
        /// wait time in minute
        /// </summary>
        [EnumMarkup(Parameter = "minutes", ResourceClass = typeof(BelveNex.Resources.Plugins.Common.R))]
        Minutes = 2,

        /// <summary>
        /// wait time in hours
        /// </summary>
        [EnumMarkup(Parameter = "hours", ResourceClass = typeof(BelveNex.Resources.Plugins.Common.R))]
        Hours = 3
    }

    /// <summary>
    /// Window state of the application enumeration
    /// </summary>
    [Serializable]
    public enum WindowStateType
    {
        /// <summary>
        /// window state normal
        /// </summary>
        [EnumMarkup(Parameter = "normal", ResourceClass = typeof(R))]
        Normal = 0,

        /// <summary>
        /// window state minimized
        /// </summary>
        [EnumMarkup(Parameter = "minimized", ResourceClass = typeof(R))]
        Minimized = 1,

        /// <summary>
        /// window state maximized
        /// </summary>
        [EnumMarkup(Parameter = "maximized", ResourceClass = typeof(R))]
        Maximized = 2,

        /// <summary>
        /// window state hidden
        /// </summary>
        [EnumMarkup(Parameter = "hidden", ResourceClass = typeof(R))]
        Hidden = 3
    }
}
