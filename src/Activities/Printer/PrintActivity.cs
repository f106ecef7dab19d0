/*
 * Builds the print step's description from the binder and also from the machine running the code.
 * It first checks the installed printers, and for a document sent to the default printer it asks
 * the local print server for that printer's name. Document text comes first, followed by the
 * wording for the target printer, and URL printing is described on its own.
 */
using System;
using System.Linq;
using System.Text;
using BelveNex.Resources.Plugins.SystemPlugin;
using BelveNex.Plugins.SystemPlugin.Binders.Printer;
using BelveNex.Plugins.SystemPlugin.Binders;
using System.Drawing.Printing;
using System.Printing;
using BelveNex.Plugins.SystemPlugin.Actions;

namespace BelveNex.Plugins.SystemPlugin.Activities.Printer
{
    [ActivityMetadata(ResourceClass = typeof(R),
        LabelResource = "ActivityLabelPrinterPrint",
        TitleResource = "ActivityTitlePrinterPrint",
        CategoryResource = "CategoryGeneral",
        KeywordsResource = "KeywordsPrinterPrint",
        HelpId = 1004402)]
    [LegacyActivity(ActionTag = "amprint")]
    [Activity(Id = "print", BelongsTo = typeof(PrinterAction), DefaultAttribute = "File", BinderType = typeof(PrintBinder))]
    public class PrintActivity : ActivityInfo
    {
        public override void DescribeStep(DescribeStepArgs args)
        {
            StringBuilder stepBuilder = args.Builder;
            PrintBinder binder = (PrintBinder)args.Binder;
            string strPrinter = string.Empty;
   
            // With no installed printers, every binder setting is ignored and only the not-found
            // message is written.
            if (PrinterSettings.InstalledPrinters.Count > 0)
            {
                if (binder.PrinterType == PrinterType.Document)
                {
                    stepBuilder.Append(string.Format(R.ActivitySDPrinterPrint, binder.Document));
                    // The three PrintOnType checks are independent ifs, so a value other than
                    // Default, Specific or All appends nothing after the document text.
                    if (binder.PrintOnType == PrintOnType.Default)
                    {
                        try
                        {
                            using (LocalPrintServer printServer = new LocalPrintServer())
                            using (PrintQueue queue = printServer.DefaultPrintQueue)
                            {
                                strPrinter = queue.FullName;
                                stepBuilder.Append(string.Format(R.ActivitySDdefaultprinter, strPrinter));
                            }
                        }
                        catch (Exception)
                        {
                            // Any exception while opening the print server or reading its default
                            // queue lands here, so the description still completes. AppendFormat
                            // with no arguments needs a resource that has no format items.
                            stepBuilder.AppendFormat(R.NoDefaultPrinter);
                        }
                    }
                    if (binder.PrintOnType == PrintOnType.Specific)
                    {
                        stepBuilder.Append(string.Format(R.ActivitySDspecificprinter, binder.SpecificPrinter));
                    }
                    if (binder.PrintOnType == PrintOnType.All)
                    {
                        stepBuilder.AppendFormat(R.ActivitySDdallprinter);
                    }
                }
                // This is checked separately from Document, so a PrinterType that is neither of
                // the two produces no text even when printers exist.
                if (binder.PrinterType == PrinterType.URL)
                {
                    stepBuilder.Append(string.Format(R.ActivitySDPrinterPrintUrl, binder.URL));
                }

            }
            else
            {
                stepBuilder.AppendFormat(R.ActivityRunningPrinterDoesnotExist);
            }

        }
               
    }
}
