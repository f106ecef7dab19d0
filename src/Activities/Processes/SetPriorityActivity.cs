/*
 * Declares the set-priority activity and describes a step with either a remote or a local tagline,
 * naming the process and the priority's label.
 */
using System.Text;
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Binders.Processes;
using BelveNex.Resources.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.Activities.Processes
{
    [ActivityMetadata(ResourceClass = typeof(R),
        LabelResource = "ActivityLabelProcessesSetPriority",
        TitleResource = "ActivityTitleProcessesSetPriority",
        CategoryResource = "CategoryControl",
        KeywordsResource = "KeywordsProcessesSetPriority",
        HelpId = 1004504)]
    [Activity(Id = "setpriority", BelongsTo = typeof(ProcessesAction), BinderType = typeof(SetPriorityBinder))]
    public class SetPriorityActivity : ActivityInfo
    {
        public override void DescribeStep(BelveNex.Plugins.DescribeStepArgs args)
        {
            SetPriorityBinder binder = args.Binder as SetPriorityBinder;

            StringBuilder stepBuilder = args.Builder;

            string process;
            // This follows the same identifier rule as SetAffinityActivity: a non-blank
            // ProcessName is preferred over ProcessId.
            if (!string.IsNullOrWhiteSpace(binder.ProcessName)) process = binder.ProcessName;
            else process = binder.ProcessId;

            // The remote wording is chosen by a non-blank RemoteMachine, not by a locality enum as
            // in CreateActivity and EndActivity. The remote resource takes four arguments and the
            // local one takes two, with the GetLabel result last in both.
            if (!string.IsNullOrWhiteSpace(binder.RemoteMachine))
            {
                stepBuilder.AppendFormat(R.ActivityTaglineProcessesSetPriorityRemote_f, process, binder.RemoteDomain, binder.RemoteMachine, binder.Priority.GetLabel());
            }
            else
            {
                stepBuilder.AppendFormat(R.ActivityTaglineProcessesSetPriorityLocal_f, process, binder.Priority.GetLabel());
            }

        }
    }
}
