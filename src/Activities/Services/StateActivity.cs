/*
 * Describes a service-state step: the service whose state is read and the variable that receives
 * it, through the shared Describe helper of ServicesActivity.
 */
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Binders.Services;
using BelveNex.Resources.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.Activities.Services
{
    [ActivityMetadata(ResourceClass = typeof(R), LabelResource = "ActivityLabelServicesState", TitleResource = "ActivityTitleServicesState", CategoryResource = "CategoryInformation", KeywordsResource = "KeywordsServices", HelpId = 1005005)]
    [Activity(Id = "state", BelongsTo = typeof(ServicesAction), BinderType = typeof(StateBinder))]
    public class StateActivity : ServicesActivity
    {
        public override void DescribeStep(DescribeStepArgs args)
        {
            StateBinder binder = (StateBinder)args.Binder;
            // The service name fills the first placeholder and ResultVariable the second, so the
            // order of the values must match the resource string.
            Describe(args, R.ActivitySDServicesState, binder.ServiceName, binder.ResultVariable);
        }
    }
}
