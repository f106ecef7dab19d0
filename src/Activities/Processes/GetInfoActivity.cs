/*
 * Builds the one-line description of a process-information step from its GetInfoBinder. It writes
 * a sentence for which processes are read, then optional phrases for a remote computer and for the
 * dataset that receives them. All of it goes into the shared builder in a fixed order: filter,
 * then machine, then dataset.
 */
using System.Text;
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Actions.Processes;
using BelveNex.Plugins.SystemPlugin.Binders.Processes;
using BelveNex.Resources.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.Activities.Processes
{
    [ActivityMetadata(ResourceClass = typeof(R),
        LabelResource = "ActivityLabelProcessesGetInfo",
        TitleResource = "ActivityTitleProcessesGetInfo",
        CategoryResource = "CategoryInformation",
        KeywordsResource = "KeywordsProcesses",
        HelpId = 1004506)]
    [Activity(Id = "getinfo", BelongsTo = typeof(ProcessesAction), BinderType = typeof(GetInfoBinder))]
    public class GetInfoActivity : ActivityInfo
    {
        /// <summary>
        /// The processes by id, by name or all of them, then the machine when it is remote and the
        /// dataset that receives them.
        /// </summary>
        public override void DescribeStep(DescribeStepArgs args)
        {
            // The Activity attribute names GetInfoBinder as this activity's BinderType, so the
            // binder passed in is read as one.
            GetInfoBinder binder = args.Binder as GetInfoBinder;
            StringBuilder stepBuilder = args.Builder;

            // Any filter other than by id or by name falls through to the final branch, which
            // describes all processes.
            if (binder.FilterCriteria == FilterCriterias.FilterById)
                stepBuilder.AppendFormat(R.ActivityTaglineProcessesGetInfoById_f, binder.ProcessId);
            else if (binder.FilterCriteria == FilterCriterias.FilterByName)
                stepBuilder.AppendFormat(R.ActivityTaglineProcessesGetInfoByName_f, binder.ProcessName);
            else
                stepBuilder.Append(R.ActivityTaglineProcessesGetInfoAll);

            if (binder.Locality == ProcessLocality.Remote)
                stepBuilder.AppendFormat(R.ActivityTaglineProcessesOnRemote_f, binder.RemoteDomain, binder.RemoteMachine);

            // The dataset phrase is added only when PopulateDataset is set, so a step that fills
            // no dataset ends at the filter or machine phrase.
            if (binder.PopulateDataset)
                stepBuilder.AppendFormat(R.DescriptionPopulateDataset_f, binder.ResultDataset);
        }
    }
}
