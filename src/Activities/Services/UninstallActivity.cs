/*
 * Describes a service-uninstall step as one sentence naming the service, through the shared
 * Describe helper of ServicesActivity.
 */
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Binders.Services;
using BelveNex.Resources.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.Activities.Services
{
    [ActivityMetadata(ResourceClass = typeof(R), LabelResource = "ActivityLabelServicesUninstall", TitleResource = "ActivityTitleServicesUninstall", CategoryResource = "CategoryControl", KeywordsResource = "KeywordsServices", HelpId = 1005008)]
    [Activity(Id = "uninstall", BelongsTo = typeof(ServicesAction), BinderType = typeof(UninstallBinder))]
    public class UninstallActivity : ServicesActivity
    {
        public override void DescribeStep(DescribeStepArgs args)
        {
            UninstallBinder binder = (UninstallBinder)args.Binder;
            // Only the service name is passed, and the remote machine is appended after it when
            // UseRemote is set.
            Describe(args, R.ActivitySDServicesUninstall, binder.ServiceName);
        }
    }
}
