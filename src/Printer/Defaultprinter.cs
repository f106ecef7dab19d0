/*
 * Wraps the winspool SetDefaultPrinter call, which returns false on failure; SetLastError keeps
 * the error code readable through Marshal.GetLastWin32Error.
 */
using System.Runtime.InteropServices;

namespace BelveNex.Plugins.SystemPlugin.Printer
{
    public static class Defaultprinter
    {
        [DllImport("winspool.drv", EntryPoint = "SetDefaultPrinter", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool SetDefaultPrinter(string Name);
    }
}
