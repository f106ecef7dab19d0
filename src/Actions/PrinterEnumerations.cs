using System;
using BelveNex.Resources.Plugins.SystemPlugin;
using BelveNex.Utilities.Common;

namespace BelveNex.Plugins.SystemPlugin.Actions
{
    /// <summary>
    /// What a print step prints
    /// </summary>
    [Serializable]
    public enum PrinterType
    {
        /// <summary>
        /// A document
        /// </summary>
        [EnumMarkup(Parameter = "document", ResourceClass = typeof(R))]
        Document,

        /// <summary>
        /// A web page
        /// </summary>
        [EnumMarkup(Parameter = "url", ResourceClass = typeof(R))]
        URL
    }

    /// <summary>
    /// The printers a document is printed on
    /// </summary>
    [Serializable]
    public enum PrintOnType
    {
        /// <summary>
        /// The default printer
        /// </summary>
        [EnumMarkup(Parameter = "default", ResourceClass = typeof(R))]
        Default,

        /// <summary>
        /// A named printer
        /// </summary>
        [EnumMarkup(Parameter = "specific", ResourceClass = typeof(R))]
        Specific,

        /// <summary>
        /// Every printer
        /// </summary>
        [EnumMarkup(Parameter = "all", ResourceClass = typeof(R))]
        All
    }

    /// <summary>
    /// Printer errors
    /// </summary>
    public enum PrinterError
    {
        /// <summary>
        /// Printing failed
        /// </summary>
        DeleteDefaultPrinter = 47001
    }
}
