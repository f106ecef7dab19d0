// Stand-in for System.Printing on Linux: the local print server is CUPS, and its default queue
// CUPS' default destination.
using System.Runtime.InteropServices;

namespace System.Printing
{
    public class PrintQueue : IDisposable
    {
        internal PrintQueue(string name)
        {
            FullName = name;
        }

        public string FullName { get; private set; }

        /// <summary>
        /// The stand-in holds nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class LocalPrintServer : IDisposable
    {
        [DllImport("libcups.so.2")]
        private static extern IntPtr cupsGetDefault();

        /// <summary>
        /// Null when CUPS has no default destination.
        /// </summary>
        public PrintQueue DefaultPrintQueue
        {
            get
            {
                IntPtr name = cupsGetDefault();
                return name == IntPtr.Zero ? null : new PrintQueue(Marshal.PtrToStringAnsi(name));
            }
        }

        public void Dispose()
        {
        }
    }
}
