using System;
using BelveNex.Resources.Plugins.SystemPlugin;
using BelveNex.Utilities.Common;

namespace BelveNex.Plugins.SystemPlugin.Actions
{
    /// <summary>
    /// Enum for current date type
    /// </summary>
    [Serializable]
    public enum SetDateAndTimeType
    {
        /// <summary>
        /// Server
        /// </summary>
        [EnumMarkup(Parameter = "server", ResourceClass = typeof(R))]
        Server,

        /// <summary>
        /// Set time, based on system timezone
        /// </summary>
        [EnumMarkup(Parameter = "set_time", ResourceClass = typeof(R))]
        SystemTime
    }

    /// <summary>
    /// Enum for time type
    /// </summary>
    [Serializable]
    public enum TimePickerType
    {
        /// <summary>
        /// Delay
        /// </summary>
        [EnumMarkup(Parameter = "delay", ResourceClass = typeof(R))]
        Delay,

        /// <summary>
        /// Time
        /// </summary>
        [EnumMarkup(Parameter = "time", ResourceClass = typeof(R))]
        Time
    }
}
