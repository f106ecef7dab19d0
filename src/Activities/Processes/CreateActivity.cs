/*
 * Declares the process creation activity and describes a step in two parts: a local or remote
 * launch tagline, then an optional note naming the variable that receives the process id.
 */
using System.Text;
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Binders.Processes;
using BelveNex.Resources.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.Activities.Processes
{
    [ActivityMetadata(ResourceClass = typeof(R),
        LabelResource = "ActivityLabelProcessesCreate",
        TitleResource = "ActivityTitleProcessesCreate",
        CategoryResource = "CategoryControl",
        KeywordsResource = "KeywordsProcessesCreate",
        HelpId = 1004505)]
    [Activity(Id = "create", BelongsTo = typeof(ProcessesAction), BinderType = typeof(CreateBinder))]
    public class CreateActivity : BelveNex.Plugins.ActivityInfo
    {
        public override void DescribeStep(BelveNex.Plugins.DescribeStepArgs args)
        {

            CreateBinder setBinder = args.Binder as CreateBinder;

            StringBuilder stepBuilder = args.Builder;

            // Only ProcessLocality.Remote selects the remote wording, with executable, domain and
            // machine as {0} to {2}; every other locality value falls through to the local
            // wording, which takes only the executable.
            if (setBinder.Locality == Actions.Processes.ProcessLocality.Remote)
            {
                stepBuilder.AppendFormat(R.ActivityTaglineProcessesCreateRemote, setBinder.Executable, setBinder.RemoteDomain, setBinder.RemoteMachine);
            }
            else
            {
                stepBuilder.AppendFormat(R.ActivityTaglineProcessesCreateLocal, setBinder.Executable);
            }

            // This is skipped when ResultProcessId is null, empty or whitespace, so an unset
            // result variable adds no trailing text.
            if (!string.IsNullOrWhiteSpace(setBinder.ResultProcessId))
                stepBuilder.AppendFormat(R.ActivityTaglineProcessesPlaceResult_f, setBinder.ResultProcessId);
        }
    }
}
