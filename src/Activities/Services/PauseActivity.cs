/*
 * Describes a service-pause step as one sentence naming the service, through the shared Describe
 * helper of ServicesActivity.
 */
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Binders.Services;
using BelveNex.Resources.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.Activities.Services
{
    [ActivityMetadata(ResourceClass = typeof(R), LabelResource = "ActivityLabelServicesPause", TitleResource = "ActivityTitleServicesPause", CategoryResource = "CategoryControl", KeywordsResource = "KeywordsServices", HelpId = 1005003)]
    [Activity(Id = "pause", BelongsTo = typeof(ServicesAction), BinderType = typeof(PauseBinder))]
    public class PauseActivity : ServicesActivity
    {
        public override void DescribeStep(DescribeStepArgs args)
        {
            PauseBinder binder = (PauseBinder)args.Binder;
            // Describe appends the remote machine after the sentence only when the binder's
            // UseRemote is set.
            Describe(args, R.ActivitySDServicesPause, binder.ServiceName);
        }
    }
}
