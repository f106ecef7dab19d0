using System;
using BelveNex.Resources.Plugins.SystemPlugin;
using BelveNex.Utilities.Common;

namespace BelveNex.Plugins.SystemPlugin.Actions
{
    /// <summary>
    /// Kind of data a registry value is written as
    /// </summary>
    [Serializable]
    public enum RegistryValueKindMethod
    {
        /// <summary>
        /// String value
        /// </summary>
        [EnumMarkup(Parameter = "string", ResourceClass = typeof(R))]
        StringValue,

        /// <summary>
        /// DWORD value
        /// </summary>
        [EnumMarkup(Parameter = "dword", ResourceClass = typeof(R))]
        DWordValue
    }

    /// <summary>
    /// Registry errors
    /// </summary>
    public enum RegistryError
    {
        /// <summary>
        /// The key cannot be created
        /// </summary>
        KeyNotCreated = 46001,

        /// <summary>
        /// The key cannot be deleted
        /// </summary>
        KeyNotDeleted = 46002,

        /// <summary>
        /// The key cannot be opened
        /// </summary>
        KeyNotOpened = 46003,

        /// <summary>
        /// The key cannot be renamed
        /// </summary>
        KeyNotRenamed = 46004,

        /// <summary>
        /// The value cannot be opened
        /// </summary>
        ValueNotOpened = 46005,

        /// <summary>
        /// The value cannot be read
        /// </summary>
        ValueNotReaded = 46006,

        /// <summary>
        /// The value cannot be renamed
        /// </summary>
        ValueNotRenamed = 46007,

        /// <summary>
        /// The value cannot be written
        /// </summary>
        ValueNotWritten = 46008,

        /// <summary>
        /// The key path has no root key
        /// </summary>
        NoRootKey = 46009,

        /// <summary>
        /// A root key cannot be deleted
        /// </summary>
        NotDeleteRootKey = 46010,

        /// <summary>
        /// The data is not a whole number
        /// </summary>
        DataNotInt = 46011
    }
}
