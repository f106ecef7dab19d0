/*
 * Describes a service-stop step as one sentence naming the service, optionally followed by a
 * phrase about stopping the services that depend on it.
 */
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Binders.Services;
using BelveNex.Resources.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.Activities.Services
{
    [ActivityMetadata(ResourceClass = typeof(R), LabelResource = "ActivityLabelServicesStop", TitleResource = "ActivityTitleServicesStop", CategoryResource = "CategoryControl", KeywordsResource = "KeywordsServices", HelpId = 1005002)]
    [Activity(Id = "stop", BelongsTo = typeof(ServicesAction), BinderType = typeof(StopBinder))]
    public class StopActivity : ServicesActivity
    {
        public override void DescribeStep(DescribeStepArgs args)
        {
            StopBinder binder = (StopBinder)args.Binder;
            // Describe writes the sentence and any remote-machine phrase before the dependents
            // phrase is considered.
            Describe(args, R.ActivitySDServicesStop, binder.ServiceName);
            // Stopping the services that depend on this one first is said last.
            if (binder.ForceStop)
                args.Builder.Append(R.ActivitySDServicesStopDependents);
        }
    }
}
