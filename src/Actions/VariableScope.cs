using System;
using BelveNex.Resources.Plugins.SystemPlugin;
using BelveNex.Utilities.Common;

namespace BelveNex.Plugins.SystemPlugin.Actions
{
    /// <summary>
    /// Enum for environment variable scope
    /// </summary>
    [Serializable]
    public enum VariableScope
    {
        /// <summary>
        /// User
        /// </summary>
        [EnumMarkup(Parameter = "user", ResourceClass = typeof(R))]
        User,

        /// <summary>
        /// Machine
        /// </summary>
        [EnumMarkup(Parameter = "machine", ResourceClass = typeof(R))]
        Machine,

        /// <summary>
        /// Process
        /// </summary>
        [EnumMarkup(Parameter = "process", ResourceClass = typeof(R))]
        Process
    }
}
