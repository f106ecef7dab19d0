/*
 * Describes a process-wait step for a process being running or not running, on the local machine
 * or a remote one, using one of eight format resources. It shares ProcessStateBinder with
 * IfProcessRunningActivity but decides locality from the Locality enum instead of from
 * RemoteMachine. Both the local and remote branches choose between name and id through
 * SearchCriteria.
 */
using BelveNex.Plugins.SystemPlugin.Actions.Processes;
using BelveNex.Plugins.SystemPlugin.Binders.Processes;

using R = BelveNex.Resources.Plugins.SystemPlugin.R;
using System.Text;

namespace BelveNex.Plugins.SystemPlugin.Activities.Processes
{
    [ActivityMetadata(ResourceClass = typeof(R),
        LabelResource = "ActivityLabelProcessesWait",
        TitleResource = "ActivityTitleProcessesWait",
        HelpId = 1006305,
        CategoryResource = "CategoryState",
        KeywordsResource = "KeywordsProcessesWait")]
    [Activity(Id = "process", BinderType = typeof(ProcessStateBinder))]
    [LegacyActivity(ActionTag = "amwaitforprocess")]
    public class WaitProcessActivity : ActivityInfo
    {
        #region Overrides of ActivityInfo

        public override void DescribeStep(DescribeStepArgs args)
        {
            ProcessStateBinder binder = args.Binder as ProcessStateBinder;
            StringBuilder builder = args.Builder;

            // A Locality, ProcessState or SearchCriteria value outside the handled ones leaves the
            // description empty.
            if (binder.Locality == ProcessLocality.Local)
            {
                if (binder.ProcessState == ProcessState.Running)
                {
                    // FindById describes ProcessId even if ProcessName also holds a value, and
                    // FindByName does the reverse.
                    if (binder.SearchCriteria == ProcessCriteria.FindByName)
                    {
                        builder.AppendFormat(R.DescriptionWaitProcessNameRunning_f, binder.ProcessName);
                    }
                    else if (binder.SearchCriteria == ProcessCriteria.FindById)
                    {
                        builder.AppendFormat(R.DescriptionWaitProcessIdRunning_f, binder.ProcessId);
                    }
                }
                else if (binder.ProcessState == ProcessState.NotRunning)
                {
                    if (binder.SearchCriteria == ProcessCriteria.FindByName)
                    {
                        builder.AppendFormat(R.DescriptionWaitProcessNameNotRunning_f, binder.ProcessName);
                    }
                    else if (binder.SearchCriteria == ProcessCriteria.FindById)
                    {
                        builder.AppendFormat(R.DescriptionWaitProcessIdNotRunning_f, binder.ProcessId);
                    }
                }
            }
            else if (binder.Locality == ProcessLocality.Remote)
            {
                if (binder.ProcessState == ProcessState.Running)
                {
                    if (binder.SearchCriteria == ProcessCriteria.FindByName)
                    {
                        // Remote templates get the identifier, RemoteDomain and RemoteMachine as
                        // arguments 0, 1 and 2, while the local ones get only the identifier.
                        builder.AppendFormat(R.DescriptionWaitRemoteProcessNameRunning_f, binder.ProcessName, binder.RemoteDomain, binder.RemoteMachine);
                    }
                    else if (binder.SearchCriteria == ProcessCriteria.FindById)
                    {
                        builder.AppendFormat(R.DescriptionWaitRemoteProcessIdRunning_f, binder.ProcessId, binder.RemoteDomain, binder.RemoteMachine);
                    }
                }
                else if (binder.ProcessState == ProcessState.NotRunning)
                {
                    if (binder.SearchCriteria == ProcessCriteria.FindByName)
                    {
                        builder.AppendFormat(R.DescriptionWaitRemoteProcessNameNotRunning_f, binder.ProcessName, binder.RemoteDomain, binder.RemoteMachine);
                    }
                    else if (binder.SearchCriteria == ProcessCriteria.FindById)
                    {
                        builder.AppendFormat(R.DescriptionWaitRemoteProcessIdNotRunning_f, binder.ProcessId, binder.RemoteDomain, binder.RemoteMachine);
                    }
                }
            }
        }

        #endregion
    }
}
