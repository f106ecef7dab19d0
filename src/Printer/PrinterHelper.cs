using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Resources.Plugins.SystemPlugin;
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Management;
using System.Printing;
using System.Windows.Forms;

namespace BelveNex.Plugins.SystemPlugin.Printer
{
    public static class PrinterHelper
    {

        /// <summary>
        /// Adds a local printer connection to the list of available printers for this computer.
        /// </summary>
        /// <param name="pName">The printer pathname</param>
        /// <returns>Returns true if successful.</returns>
        [System.Runtime.InteropServices.DllImport("winspool.drv", EntryPoint = "AddPrinterConnection")]
        public static extern bool AddPrinterConnection([System.Runtime.InteropServices.InAttribute()] string pName);

        /// <summary>
        /// Sets the default printer on the computer.
        /// </summary>
        /// <param name="Name"></param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("winspool.drv", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern bool SetDefaultPrinter(string Name);

        /// <summary>
        /// Prints a file to the given printer the requested number of times.
        /// </summary>
        /// <param name="fileName">File Name for printer</param>
        /// <param name="printerPath">Printer Path</param>
        /// <param name="numCopies">number Of Copies</param>
        public static void PrintFile(string fileName, string printerPath, int numCopies)
        {
            if (string.IsNullOrEmpty(fileName) || string.IsNullOrEmpty(printerPath))
            {
                throw new ActivityException(PrinterError.DeleteDefaultPrinter, R.ErrorFileMissingSource);
            }

            //Open process and set printer path
            Process process = new Process();
            var printerName = printerPath;
            var exitCode = 0;

            try
            {
                for (var i = 0; i < numCopies; i++)
                {
                    process.EnableRaisingEvents = true;
                    process.StartInfo = new ProcessStartInfo(fileName, "\"" + printerName + "\"");
                    //The "Printto" verb must be supported by the application registered for the file type
                    process.StartInfo.Verb = "Printto";
                    process.StartInfo.CreateNoWindow = true;
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

                    process.StartInfo.UseShellExecute = true;
                    // The shell may hand the file to a program already running and start none.
                    if (process.Start())
                    {
                        process.WaitForExit();
                        exitCode = process.ExitCode;
                    }
                    process.Close(); //set the process close
                }
            }
            catch (Exception ex)
            {
                throw new ActivityException(PrinterError.DeleteDefaultPrinter, ex.Message);
            }
            finally
            {
                process.Close();
            }
        }

        /// <summary>
        /// Sends a string to a printer.
        /// </summary>
        /// <param name="szString"></param>
        /// <returns></returns>
        public static bool SendStringToPrinter(string szString)
        {
            try
            {
                PrintDocument prnDoc = new PrintDocument();
                string defaultPrinter = Convert.ToString(prnDoc.PrinterSettings.PrinterName);

                if (string.IsNullOrEmpty(defaultPrinter))

                    throw new Exception("No default printer is set.Printing failed!");

                //Passing the value as string
                prnData = szString;
                prnDoc.PrintPage += new PrintPageEventHandler(prnDoc_PrintPage);
                prnDoc.Print();
                return true;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }


        static string prnData = string.Empty;

        /// <summary>
        /// Handles Printing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static void prnDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            using (Font fontToPrint = new Font(FontFamily.GenericSerif, 10)) //Specifing the Font family and Size
                e.Graphics.DrawString(prnData, fontToPrint, Brushes.Black, 0f, 0f);
        }


        /// <summary>
        /// Checks if Printer Status is Online or Offline, returns true if Online and false if Offline
        /// </summary>
        /// <param name="printerName"></param>
        /// <returns></returns>
        public static bool IsPrinterOnline(string printerName)
        {
            System.String s = String.Empty;
            bool isOnline = false;
            ManagementScope objMgmtScope = new System.Management.ManagementScope(ManagementPath.DefaultPath);    // local
            objMgmtScope.Connect();

            SelectQuery objMgmtQuery = new SelectQuery("select * from Win32_Printer");
            System.Management.ManagementClass printerClass = new ManagementClass("Win32_Printer");
            ManagementObjectSearcher objMgmtSearcher = new System.Management.ManagementObjectSearcher(objMgmtScope, objMgmtQuery);

            using (ManagementObjectCollection printerCollection = printerClass.GetInstances())
            {
                foreach (ManagementObject printer in printerCollection)
                {
                    if (printer != null)
                    {
                        s = printer["Name"].ToString().ToLower();
                        if (s.Equals(printerName.ToLower()))
                        {
                            if (printer["WorkOffline"].ToString().ToLower().Equals("true") || Convert.ToInt32(printer["PrinterStatus"]) == 7)//PrinterStatus 7 =StateOffline         
                                isOnline = false;
                            else
                                isOnline = true;
                        }
                    }
                    else
                    {
                        isOnline = false;
                    }
                }
            }
            return isOnline;
        }

        /// <summary>
        /// Method helps to delete a printer using WMI
        /// </summary>
        /// <param name="sPrinterName"></param>
        public static bool DeletePrinter(string sPrinterName)
        {
            ManagementScope objMgmtScope = null;
            objMgmtScope = new ManagementScope(ManagementPath.DefaultPath); // For the local access
            objMgmtScope.Connect();
            SelectQuery objSelectQuery = new SelectQuery();
            objSelectQuery.QueryString = "SELECT * FROM Win32_Printer WHERE Name = '" + sPrinterName.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
            using (ManagementObjectSearcher objMgmtSearcher = new ManagementObjectSearcher(objMgmtScope, objSelectQuery))
            using (ManagementObjectCollection printerCollection = objMgmtSearcher.Get())
            {
                if (printerCollection.Count != 0)
                {
                    foreach (ManagementObject printer in printerCollection)
                    {
                        printer.Delete();
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the printer info for the queried printer
        /// </summary>
        /// <param name="sPrinterName"></param>
        public static ArrayList GetPrinterInfo(string sPrinterName)
        {
            ManagementScope objMgmtScope = null;
            ArrayList printerInfo = new ArrayList();
            objMgmtScope = new ManagementScope(ManagementPath.DefaultPath); // For the local access
            objMgmtScope.Connect();
            SelectQuery objSelectQuery = new SelectQuery();
            objSelectQuery.QueryString = "SELECT * FROM Win32_Printer WHERE Name = '" + sPrinterName.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
            ManagementObjectSearcher objMgmtSearcher = new ManagementObjectSearcher(objMgmtScope, objSelectQuery);

            ManagementObjectCollection printerCollection = objMgmtSearcher.Get();
            foreach (ManagementObject printer in printerCollection)
            {
                printerInfo.Add(printer["Name"].ToString());
                printerInfo.Add(printer["PortName"].ToString());
                printerInfo.Add(printer["DriverName"].ToString());
                printerInfo.Add(printer["DeviceID"].ToString());
                printerInfo.Add(printer["Shared"].ToString());
                printerInfo.Add(printer["Queued"].ToString());
            }
            return printerInfo;
        }

        /// <summary>
        /// Prints the Desired webpage
        /// </summary>
        /// <param name="url"></param>
        public static void PrintHelpPage(string url)
        {
            WebBrowser wb = new WebBrowser();
            wb.AllowNavigation = true;
            wb.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(wb_DocumentCompleted);
            wb.Navigate(url);
        }

        /// <summary>
        /// Attaches with WebBrowser Events
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static void wb_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            WebBrowser browser = (WebBrowser)sender;
            // A page with frames completes once a frame; it is printed when the whole page is.
            if (browser.ReadyState != WebBrowserReadyState.Complete)
                return;
            browser.Print();
            browser.Dispose();
        }
    }

}
