/*
 * Declares the activity that changes the printer and describes a step by formatting the binder's
 * PrinterName into one tagline appended to the caller's builder.
 */
using System.Text;
using BelveNex.Resources.Plugins.SystemPlugin;
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Binders.Printer;
using BelveNex.Plugins.SystemPlugin.Binders;


namespace BelveNex.Plugins.SystemPlugin.Activities.Printer
{
    [ActivityMetadata(ResourceClass = typeof(R),
        LabelResource = "ActivityLabelPrinterSet",
        TitleResource = "ActivityTitlePrinterSet",
        CategoryResource = "CategoryGeneral",
        KeywordsResource = "KeywordsPrinterSet",
        HelpId = 1004404)]
    [Activity(Id = "set", BelongsTo = typeof(PrinterAction), BinderType = typeof(SetBinder))]
    [LegacyActivity(ActionTag = "amchangeprinter")]
    public class SetActivity : ActivityInfo
    {
        public override void DescribeStep(DescribeStepArgs args)
        {
            StringBuilder stepBuilder = args.Builder;
            // This is a direct cast, so a binder of any other type throws InvalidCastException
            // instead of yielding an empty description.
            SetBinder binder = (SetBinder)args.Binder;
            string strPrinter = binder.PrinterName;
            stepBuilder.Append(string.Format(R.ActivitySDPrinterSet, strPrinter));
        }

         
    }
}
