using System;
using BelveNex.Resources.Plugins.SystemPlugin;
using BelveNex.Utilities.Common;

namespace BelveNex.Plugins.SystemPlugin.Actions.Processes
{
    /// <summary>
    /// Process Priority Type Class
    /// Defines the constants that are used to specify the priority.
    /// </summary>
    [Serializable]
    public enum ProcessPriority 
    {
        /// <summary>
        /// normal
        /// </summary>
        [EnumMarkup(Parameter = "normal", ResourceClass = typeof(R))]
        Normal = 0x00000020,

        /// <summary>
        /// below normal        
        /// </summary>
        [EnumMarkup(Parameter = "belownormal", ResourceClass = typeof(R))]
        BelowNormal = 0x00004000,

        /// <summary>
        /// above normal        
        /// </summary>
        [EnumMarkup(Parameter = "abovenormal", ResourceClass = typeof(R))]
        AboveNormal = 0x00008000,

        /// <summary>
        /// Idle Priority Class
        /// </summary>
        [EnumMarkup(Parameter = "idle", ResourceClass = typeof(R))]
        Idle = 0x00000040,
        
        /// <summary>
        /// High Priority Class
        /// </summary>
        [EnumMarkup(Parameter = "high", ResourceClass = typeof(R))]
        High = 0x00000080,

        /// <summary>
        /// Realtime Priority Class.
        /// </summary>
        [EnumMarkup(Parameter = "realtime", ResourceClass = typeof(R))]
        RealTime = 0x00000100
    }

    /// <summary>
    ///	Enumerate all the States that defines the state of process..
    /// </summary>
    [Serializable]
    public enum ProcessState
    {
        /// <summary>
        /// Start running
        /// </summary>
        [EnumMarkup(Parameter = "start", ResourceClass = typeof(R))]
        Running = 0,

        /// <summary>
        /// Let it stop
        /// </summary>
        [EnumMarkup(Parameter = "end", ResourceClass = typeof(R))]
        NotRunning = 1
    }

    /// <summary>
    ///	Enumerate all the Processes if found more than one with same name
    /// </summary>
    [Serializable]
    public enum SortOrder
    {
        /// <summary>
        /// Store without sorting
        /// </summary>
        [EnumMarkup(Parameter = "unsorted", ResourceClass = typeof(R))]
        Unsorted = 0,

        /// <summary>
        /// Ascending order
        /// </summary>
        [EnumMarkup(Parameter = "ascending", ResourceClass = typeof(R))]
        Ascending = 1,

        /// <summary>
        /// Descending order
        /// </summary>
        [EnumMarkup(Parameter = "descending", ResourceClass = typeof(R))]
        Descending = 2
    }

    /// <summary>
    ///	Enumerate all the Criteria using which the processes to be found.
    /// </summary>
    [Serializable]
    public enum ProcessCriteria
    {
        /// <summary>
        /// Find the process with its name.
        /// </summary>
        FindByName = 0,

        /// <summary>
        /// Get Process Id.
        /// </summary>
        FindById = 1
    }

    /// <summary>
    ///	Enumerate all the filter criteria the processes to be found.
    /// </summary>
    [Serializable]
    public enum FilterCriterias
    {
        /// <summary>
        /// Don't filter
        /// </summary>
        DoNotFilter = 0,

        /// <summary>
        /// Filter By Name
        /// </summary>
        FilterByName = 1,

        /// <summary>
        /// Filter By Id.
        /// </summary>
        FilterById = 2
    }

    /// <summary>
    ///	Enumerate all the options that defines which processes to be terminated.        
    /// </summary>
    [Serializable]
    public enum TerminateType
    {
        /// <summary>
        /// Terminate the process which is created earlier than others.
        /// </summary>
        [EnumMarkup(Parameter = "first", ResourceClass = typeof(R))]
        TerminateOldest = 0,

        /// <summary>
        /// Terminate the process which is created later than others.
        /// </summary>
        [EnumMarkup(Parameter = "last", ResourceClass = typeof(R))]
        TerminateNewest = 1,

        /// <summary>
        /// Don't terminate any processes
        /// </summary>
        [EnumMarkup(Parameter = "nothing", ResourceClass = typeof(R))]
        DoNothing = 2,

        /// <summary>
        /// Terminate all the found processes.
        /// </summary>
        [EnumMarkup(Parameter = "all", ResourceClass = typeof(R))]
        EndAll = 3
    }

    /// <summary>
    /// Used to determine the local system or Remote System
    /// </summary>
    [Serializable]
    public enum ProcessLocality
    {
        /// <summary>
        /// Local
        /// </summary>
        Local = 0,

        /// <summary>
        /// Remote
        /// </summary>
        Remote = 1
    }
}
