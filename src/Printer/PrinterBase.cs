/*
 * Lists installed printer names lazily, storing each yielded name in a shared static field that
 * otherwise keeps a fallback message.
 */
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Management;
using System.Printing;

namespace BelveNex.Plugins.SystemPlugin.Printer
{
    public class PrinterBase
    {
        /// <summary>
        /// Enumerates the names of all the printers installed on the computer.
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<string> GetPrinterNames()
        {
            foreach (string pkInstalledPrinters in PrinterSettings.InstalledPrinters)
            {
                // This runs only as the caller enumerates, so the field holds the latest name
                // consumed.
                PrinterBase.pkInstalledPrinters = pkInstalledPrinters;
                yield return PrinterBase.pkInstalledPrinters;
            }
        }
        /// <summary>
        /// Keeps this text until at least one printer name is enumerated.
        /// </summary>
        public static string pkInstalledPrinters = "No printer is installed.";
        public static string copy = "1";
    }
}
