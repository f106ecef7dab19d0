/*
 * Describes a service-start step as one sentence naming the service, through the shared Describe
 * helper of ServicesActivity.
 */
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Binders.Services;
using BelveNex.Resources.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.Activities.Services
{
    [ActivityMetadata(ResourceClass = typeof(R), LabelResource = "ActivityLabelServicesStart", TitleResource = "ActivityTitleServicesStart", CategoryResource = "CategoryControl", KeywordsResource = "KeywordsServices", HelpId = 1005001)]
    [Activity(Id = "start", BelongsTo = typeof(ServicesAction), BinderType = typeof(StartBinder))]
    public class StartActivity : ServicesActivity
    {
        public override void DescribeStep(DescribeStepArgs args)
        {
            StartBinder binder = (StartBinder)args.Binder;
            // Describe formats the sentence with the service name and appends the remote machine
            // when UseRemote is set.
            Describe(args, R.ActivitySDServicesStart, binder.ServiceName);
        }
    }
}
