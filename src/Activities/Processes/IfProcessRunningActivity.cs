/*
 * Describes a logic step that tests whether a process is or isn't running, locally or on a remote
 * machine, using one of eight format resources. The step counts as remote when RemoteMachine is
 * non-blank. Locally, SearchCriteria selects name or id. Remotely, the choice depends instead on
 * which field is filled, with the process name taking precedence.
 */
using BelveNex.Plugins.SystemPlugin.Actions.Processes;
using BelveNex.Plugins.SystemPlugin.Binders.Processes;

using R = BelveNex.Resources.Plugins.SystemPlugin.R;
using System.Text;

namespace BelveNex.Plugins.SystemPlugin.Activities.Processes
{
    [ActivityMetadata(ResourceClass = typeof(R),
        LabelResource = "ActivityLabelProcessesIfRunning",
        TitleResource = "ActivityTitleProcessesIfRunning",
        HelpId = 1003111,
        CategoryResource = "CategoryState",
        KeywordsResource = "KeywordsProcessesIfRunning")]
    [Activity(Id = "process_running", BinderType = typeof(ProcessStateBinder), Type = ActivityType.Logic)]
    public class IfProcessRunningActivity : ActivityInfo
    {
        #region Overrides of ActivityInfo

        /// <summary>
        /// Unmatched combinations leave the builder unchanged. These are a state other than Running
        /// or NotRunning, an unknown criteria value locally, or a blank name and id remotely.
        /// </summary>
        public override void DescribeStep(DescribeStepArgs args)
        {
            ProcessStateBinder binder = args.Binder as ProcessStateBinder;
            StringBuilder builder = args.Builder;
            // Null, empty and whitespace-only RemoteMachine all count as local.
            if (string.IsNullOrWhiteSpace(binder.RemoteMachine))
            {
                if (binder.ProcessState == ProcessState.Running)
                {
                    if (binder.SearchCriteria == ProcessCriteria.FindByName)
                    {
                        builder.AppendFormat(R.DescriptionIfProcessNameRunning_f, binder.ProcessName);
                    }
                    else if (binder.SearchCriteria == ProcessCriteria.FindById)
                    {
                        builder.AppendFormat(R.DescriptionIfProcessIdRunning_f, binder.ProcessId);
                    }
                }
                else if (binder.ProcessState == ProcessState.NotRunning)
                {
                    if (binder.SearchCriteria == ProcessCriteria.FindByName)
                    {
                        builder.AppendFormat(R.DescriptionIfProcessNameNotRunning_f, binder.ProcessName);
                    }
                    else if (binder.SearchCriteria == ProcessCriteria.FindById)
                    {
                        builder.AppendFormat(R.DescriptionIfProcessIdNotRunning_f, binder.ProcessId);
                    }
                }
            }
            else if (!string.IsNullOrWhiteSpace(binder.RemoteMachine))
            {
                if (binder.ProcessState == ProcessState.Running)
                {
                    // The remote branches ignore SearchCriteria. For example, name "notepad" with
                    // id "42" yields the name-based sentence even when searching by id.
                    if (!string.IsNullOrWhiteSpace(binder.ProcessName))
                    {
                        // Remote templates receive the process identifier, RemoteDomain and
                        // RemoteMachine as arguments 0, 1 and 2.
                        builder.AppendFormat(R.DescriptionIfRemoteProcessNameRunning_f, binder.ProcessName, binder.RemoteDomain, binder.RemoteMachine);
                    }
                    else if (!string.IsNullOrWhiteSpace(binder.ProcessId))
                    {
                        builder.AppendFormat(R.DescriptionIfRemoteProcessIdRunning_f, binder.ProcessId, binder.RemoteDomain, binder.RemoteMachine);
                    }
                }
                else if (binder.ProcessState == ProcessState.NotRunning)
                {
                    if (!string.IsNullOrWhiteSpace(binder.ProcessName))
                    {
                        builder.AppendFormat(R.DescriptionIfRemoteProcessNameNotRunning_f, binder.ProcessName, binder.RemoteDomain, binder.RemoteMachine);
                    }
                    else if (!string.IsNullOrWhiteSpace(binder.ProcessId))
                    {
                        builder.AppendFormat(R.DescriptionIfRemoteProcessIdNotRunning_f, binder.ProcessId, binder.RemoteDomain, binder.RemoteMachine);
                    }
                }
            }
        }

        #endregion
    }
}
