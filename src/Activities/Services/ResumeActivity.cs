/*
 * Describes a service-resume step as one sentence naming the service, through the shared Describe
 * helper of ServicesActivity.
 */
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Binders.Services;
using BelveNex.Resources.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.Activities.Services
{
    [ActivityMetadata(ResourceClass = typeof(R), LabelResource = "ActivityLabelServicesResume", TitleResource = "ActivityTitleServicesResume", CategoryResource = "CategoryControl", KeywordsResource = "KeywordsServices", HelpId = 1005004)]
    [Activity(Id = "resume", BelongsTo = typeof(ServicesAction), BinderType = typeof(ResumeBinder))]
    public class ResumeActivity : ServicesActivity
    {
        public override void DescribeStep(DescribeStepArgs args)
        {
            ResumeBinder binder = (ResumeBinder)args.Binder;
            // The service name is the only value for the format, and the remote machine follows
            // only when UseRemote is set.
            Describe(args, R.ActivitySDServicesResume, binder.ServiceName);
        }
    }
}
