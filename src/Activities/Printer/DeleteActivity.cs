/*
 * Declares the printer delete activity under PrinterAction with DeleteBinder; DescribeStep reads
 * the printer name from the binder and appends the formatted tagline to the shared builder.
 */
using System.Text;
using BelveNex.Resources.Plugins.SystemPlugin;
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Binders.Printer;
using BelveNex.Plugins.SystemPlugin.Binders;

namespace BelveNex.Plugins.SystemPlugin.Activities.Printer
{
    [ActivityMetadata(ResourceClass = typeof(R),
        LabelResource = "ActivityLabelPrinterDelete",
        TitleResource = "ActivityTitlePrinterDelete",
        CategoryResource = "CategoryGeneral",
        KeywordsResource = "KeywordsPrinterDelete",
        HelpId = 1004403)]
    [Activity(Id = "delete", BelongsTo = typeof(PrinterAction), BinderType = typeof(DeleteBinder))]
    public class DeleteActivity : ActivityInfo
    {
        /// <summary>
        /// The resource is formatted with the printer name, which is appended as it is.
        /// </summary>
        public override void DescribeStep(DescribeStepArgs args)
        {
            StringBuilder stepBuilder = args.Builder;
            // This resolves to the DeleteBinder in the Printer binders namespace. The direct cast
            // throws InvalidCastException if any other binder is supplied.
            DeleteBinder binder = (DeleteBinder)args.Binder;
            string strPrinter = binder.PrinterName;

            stepBuilder.Append(string.Format(R.ActivitySDPrinterDelete, strPrinter));
        }
    }
}
