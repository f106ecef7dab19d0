using System;
using BelveNex.Resources.Plugins.SystemPlugin;
using BelveNex.Utilities.Common;

namespace BelveNex.Plugins.SystemPlugin.Actions
{
    /// <summary>
    /// Unit of a delay before the computer is restarted, shut down or woken
    /// </summary>
    [Serializable]
    public enum Measure
    {
        /// <summary>
        /// Seconds
        /// </summary>
        [EnumMarkup(Parameter = "seconds", ResourceClass = typeof(R))]
        Seconds,

        /// <summary>
        /// Minutes
        /// </summary>
        [EnumMarkup(Parameter = "minutes", ResourceClass = typeof(R))]
        Minutes,

        /// <summary>
        /// Hours
        /// </summary>
        [EnumMarkup(Parameter = "hours", ResourceClass = typeof(R))]
        Hours
    }

    /// <summary>
    /// The computer a step works on
    /// </summary>
    [Serializable]
    public enum MachineScopes
    {
        /// <summary>
        /// This computer
        /// </summary>
        [EnumMarkup(Parameter = "local", ResourceClass = typeof(R))]
        Local,

        /// <summary>
        /// Another computer
        /// </summary>
        [EnumMarkup(Parameter = "remote", ResourceClass = typeof(R))]
        Remote
    }

    /// <summary>
    /// Display errors
    /// </summary>
    public enum DisplayError
    {
        /// <summary>
        /// The display mode cannot be set
        /// </summary>
        InvalidDisplay = 48001
    }

    /// <summary>
    /// Type of an event log entry
    /// </summary>
    [Serializable]
    public enum EventLogType
    {
        /// <summary>
        /// Information
        /// </summary>
        Information,

        /// <summary>
        /// Warning
        /// </summary>
        Warning,

        /// <summary>
        /// Error
        /// </summary>
        Error
    }
}
