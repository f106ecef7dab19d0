/*
 * Composes the end-process description from up to three fragments appended in order: the target
 * process with local or remote wording, an optional send-close note, and a clause for what happens
 * when several processes match. Append adds no separator, so any spacing between fragments comes
 * from the resource text itself.
 */
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Binders.Processes;
using BelveNex.Resources.Plugins.SystemPlugin;
using System.Text;

namespace BelveNex.Plugins.SystemPlugin.Activities.Processes
{

    [LegacyActivity(ActionTag = "amendprocess")]
    [ActivityMetadata(ResourceClass = typeof(R),
        LabelResource = "ActivityLabelProcessesEnd",
        TitleResource = "ActivityTitleProcessesEnd",
        CategoryResource = "CategoryControl",
        KeywordsResource = "KeywordsProcessesEnd",
        HelpId = 1004501)]
    [Activity(Id = "end", BelongsTo = typeof(ProcessesAction), BinderType = typeof(EndBinder))]
    public class EndActivity : BelveNex.Plugins.ActivityInfo
    {
        public override void DescribeStep(BelveNex.Plugins.DescribeStepArgs args)
        {
            EndBinder binder = args.Binder as EndBinder;

            StringBuilder stepBuilder = args.Builder;

            string process;
            // FindByName shows ProcessName; FindById and any other criteria value show ProcessId
            // instead.
            if (binder.SearchCriteria == Actions.Processes.ProcessCriteria.FindByName) process = binder.ProcessName;
            else process = binder.ProcessId;


            if (binder.Locality == Actions.Processes.ProcessLocality.Remote)
            {
                stepBuilder.AppendFormat(R.ActivityTaglineProcessesEndRemote, process, binder.RemoteDomain, binder.RemoteMachine);
            }
            else
            {
                stepBuilder.AppendFormat(R.ActivityTaglineProcessesEndLocal, process);
            }

            // IsSendClose appears in the text only under FindById; under FindByName the flag has
            // no effect on the description.
            if (binder.SearchCriteria == Actions.Processes.ProcessCriteria.FindById && binder.IsSendClose)
            {
                stepBuilder.Append(R.SendCloseFirst);
            }

            // Each of the four TerminateType values adds its own clause, and any other value
            // reaches default and adds nothing.
            switch (binder.WhenMany)
            {
                case Actions.Processes.TerminateType.DoNothing:
                    stepBuilder.Append(R.IfMoreThanOneEndDoNothing);
                    break;
                case Actions.Processes.TerminateType.EndAll:
                    stepBuilder.Append(R.IfMoreThanOneEndAll);
                    break;
                case Actions.Processes.TerminateType.TerminateNewest:
                    stepBuilder.Append(R.IfMoreThanOneEndNewest);
                    break;
                case Actions.Processes.TerminateType.TerminateOldest:
                    stepBuilder.Append(R.IfMoreThanOneEndOldest);
                    break;
                default:
                    break;
            }
        }


    }
}
