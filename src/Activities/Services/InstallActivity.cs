/*
 * Describes a service-install step by handing the install sentence, the display name and the
 * service path to the shared Describe helper of ServicesActivity.
 */
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Binders.Services;
using BelveNex.Resources.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.Activities.Services
{
    [ActivityMetadata(ResourceClass = typeof(R), LabelResource = "ActivityLabelServicesInstall", TitleResource = "ActivityTitleServicesInstall", CategoryResource = "CategoryControl", KeywordsResource = "KeywordsServices", HelpId = 1005007)]
    [Activity(Id = "install", BelongsTo = typeof(ServicesAction), BinderType = typeof(InstallBinder))]
    public class InstallActivity : ServicesActivity
    {
        public override void DescribeStep(DescribeStepArgs args)
        {
            InstallBinder binder = (InstallBinder)args.Binder;
            // The display name fills the first placeholder and the path the second, and Describe
            // then appends the remote machine when UseRemote is set.
            Describe(args, R.ActivitySDServicesInstall, binder.DisplayName, binder.ServicePath);
        }
    }
}
