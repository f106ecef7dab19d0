/*
 * Describes a service-list step by naming the dataset that receives the list, then saying when
 * drivers are included.
 */
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Binders.Services;
using BelveNex.Resources.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.Activities.Services
{
    [ActivityMetadata(ResourceClass = typeof(R), LabelResource = "ActivityLabelServicesList", TitleResource = "ActivityTitleServicesList", CategoryResource = "CategoryInformation", KeywordsResource = "KeywordsServices", HelpId = 1005006)]
    [Activity(Id = "list", BelongsTo = typeof(ServicesAction), BinderType = typeof(ListBinder))]
    public class ListActivity : ServicesActivity
    {
        public override void DescribeStep(DescribeStepArgs args)
        {
            ListBinder binder = (ListBinder)args.Binder;
            Describe(args, R.ActivitySDServicesList, binder.ResultDataSet);
            // The drivers phrase is appended after Describe has run, so it comes after the
            // remote-machine phrase when that phrase is present.
            if (binder.IncludeDrivers)
                args.Builder.Append(R.ActivitySDServicesListDrivers);
        }
    }
}
