/*
 * Declares the printer get activity and picks one of two taglines depending on whether the step
 * also names a dataset.
 */
using System.Text;
using BelveNex.Resources.Plugins.SystemPlugin;
using BelveNex.Plugins.SystemPlugin.Binders.Printer;
using BelveNex.Plugins.SystemPlugin.Binders;
using BelveNex.Plugins.SystemPlugin.Actions;

namespace BelveNex.Plugins.SystemPlugin.Activities.Printer
{
    [ActivityMetadata(ResourceClass = typeof(R),
        LabelResource = "ActivityLabelPrinterGetAll",
        TitleResource = "ActivityTitlePrinterGetAll",
        CategoryResource = "CategoryGeneral",
        KeywordsResource = "KeywordsPrinterGet",
        HelpId = 1004401)]
    [Activity(Id = "get", BelongsTo = typeof(PrinterAction), BinderType = typeof(GetBinder))]
    public class GetActivity : ActivityInfo
    {
        public override void DescribeStep(DescribeStepArgs args)
        {
            StringBuilder stepBuilder = args.Builder;
            GetBinder binder = (GetBinder)args.Binder;

            // A null or empty Dataset selects the single-value wording. For example, Dataset
            // "printers" selects R.ActivitySDPrinterGetPrinterAll with {0} as the result variable
            // and {1} as "printers"; otherwise only {0} is filled.
            if (!string.IsNullOrEmpty(binder.Dataset))
            {
                stepBuilder.Append(string.Format(R.ActivitySDPrinterGetPrinterAll, binder.ResultVariable, binder.Dataset));
            }
            else
            {
                stepBuilder.Append(string.Format(R.ActivitySDPrinterGet, binder.ResultVariable));
            }
        }
    }
}
