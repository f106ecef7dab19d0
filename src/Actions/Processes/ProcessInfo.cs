/*
 * Holds one process's id, name and executable path, plus a string dictionary of further
 * properties, and derives the bare file name from the path.
 */
using System;
using System.Collections.Generic;

namespace BelveNex.Plugins.SystemPlugin.Actions.Processes
{
    public class ProcessInfo
    {
        /// <summary>
        /// Properties is created here and its setter is private. Callers therefore never see it
        /// null, and they can change its entries but not replace it.
        /// </summary>
        public ProcessInfo()
        {
            this.Properties = new Dictionary<string, string>();
        }

        private int processId;
        public int Id
        {
            get { return processId; }
            set { processId = value; }
        }

        private string processName;
        public string Name
        {
            get { return processName; }
            set { processName = value; }
        }

        private string processFileName;
        public string FileName
        {
            get { return processFileName; }
            set { processFileName = value; }
        }
        /// <summary>
        /// Gets just the last part of the file name - everthing after the last \\, if there is one
        /// </summary>
        public string PathlessFileName
        {
            // Splits only on a backslash. For example, C:\Tools\app.exe gives app.exe, app.exe
            // comes back whole, a path ending in a backslash gives an empty string, and a null
            // FileName gives null.
            get
            {
                    if (FileName == null) return null;
                    int i = FileName.LastIndexOf('\\');
                    if (i < 0) return FileName;
                    return FileName.Substring(i + 1);
            }
        }

        private Dictionary<string, string> processProperties;
        public Dictionary<string, string> Properties
        {
            get { return processProperties; }
            private set { processProperties = value; }
        }
    }
}
