using System;
using BelveNex.Resources.Plugins.SystemPlugin;
using BelveNex.Utilities.Common;

namespace BelveNex.Plugins.SystemPlugin.Actions
{
    /// <summary>
    /// Use to determine the different Service Types
    /// </summary>
    [Serializable]
    public enum ServiceType
    {
        /// <summary>
        /// Service runs in its own process
        /// </summary>
        [EnumMarkup(Parameter = "own_process", ResourceClass = typeof(R))]
        RunsInOwnProcess,

        /// <summary>
        /// Service shares a process with other services
        /// </summary>    
        [EnumMarkup(Parameter = "shared_process", ResourceClass = typeof(R))]
        SharedProcess,

        /// <summary>
        /// Driver for device
        /// </summary>
        [EnumMarkup(Parameter = "kernel_driver", ResourceClass = typeof(R))]
        KernelDriver,

        /// <summary>
        /// Operating system file-system driver
        /// </summary>
        [EnumMarkup(Parameter = "file_system", ResourceClass = typeof(R))]
        FileSystemDriver
    }

    /// <summary>
    /// Error severity type.
    /// </summary>
    [Serializable]
    public enum ServiceErrorSeverity
    {
        /// <summary>
        /// Error type normal
        /// </summary>
        [EnumMarkup(Parameter = "normal", ResourceClass = typeof(R))]
        Normal,
        
        /// <summary>
        /// Error type ignore
        /// </summary>
        [EnumMarkup(Parameter = "ignore", ResourceClass = typeof(R))]
        Ignore,        
        
        /// <summary>
        /// Error type critical
        /// </summary>
        [EnumMarkup(Parameter = "critical", ResourceClass = typeof(R))]
        Critical,
        
        /// <summary>
        /// Error type severe
        /// </summary>
        [EnumMarkup(Parameter = "severe", ResourceClass = typeof(R))]
        Severe
    }

    /// <summary>
    /// Service run type.
    /// </summary>
    [Serializable]
    public enum ServiceRunType
    {
        /// <summary>
        /// Service started by system
        /// </summary>
        [EnumMarkup(Parameter = "automatic", ResourceClass = typeof(R))]
        Automatic,

        /// <summary>
        /// Service must be manualy started
        /// </summary>
        [EnumMarkup(Parameter = "manual", ResourceClass = typeof(R))]
        Manual,

        /// <summary>
        /// Service cannot be started
        /// </summary>
        [EnumMarkup(Parameter = "disabled", ResourceClass = typeof(R))]
        Disabled,

        /// <summary>
        /// Service cannot be stopped if system has started
        /// </summary>
        [EnumMarkup(Parameter = "boot", ResourceClass = typeof(R))]
        Boot,

        /// <summary>
        /// Service properties for read-only
        /// </summary>
        [EnumMarkup(Parameter = "system", ResourceClass = typeof(R))]
        System
    }
}
