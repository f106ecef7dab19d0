/*
 * Describes a loop step that iterates over processes. Instead of using DescribeStep, it loads its
 * own LoopProcessesBinder from the raw AmlParam and returns a new string. An opening sentence is
 * chosen by which masks are set. Optional clauses for path handling, result variable, result
 * dataset and sort order are then appended in that fixed order.
 */
using BelveNex.Plugins.SystemPlugin.Actions.Processes;
using BelveNex.Plugins.SystemPlugin.Binders.Processes;

using R = BelveNex.Resources.Plugins.SystemPlugin.R;
using System.Text;

namespace BelveNex.Plugins.SystemPlugin.Activities.Processes
{
    [ActivityMetadata(ResourceClass = typeof(R),
        LabelResource = "ActivityLabelProcessesLoop",
        TitleResource = "ActivityTitleProcessesLoop",
        HelpId = 1003710,
        CategoryResource = "CategoryInformation",
        KeywordsResource = "KeywordsProcessesLoop")]
    [Activity(Id = "processes", BinderType = typeof(LoopProcessesBinder), Type = ActivityType.Loop)]
    [LegacyActivity(Selector = "type")]
    public class LoopProcessesActivity : ActivityInfo
    {
        #region Overrides of ActivityInfo

        public override string GetStepDescription(AmlParam p)
        {
            var binder = new LoopProcessesBinder();
            binder.Load(p, null);
            var builder = new StringBuilder();

            // When both masks are set, one combined sentence is used. A single mask gets its own
            // sentence, and no mask gives the unfiltered wording.
            if (binder.IsIncludeMaskSet && binder.IsExcludeMaskSet)
                builder.AppendFormat(R.DescriptionLoopProcessesIncludeExclude_f, binder.IncludeMask, binder.ExcludeMask);
            else if (binder.IsIncludeMaskSet)
                builder.AppendFormat(R.DescriptionLoopProcessesInclude_f, binder.IncludeMask);
            else if (binder.IsExcludeMaskSet)
                builder.AppendFormat(R.DescriptionLoopProcessesExclude_f, binder.ExcludeMask);
            else
                builder.AppendFormat(R.DescriptionLoopProcesses);

            // Each clause is appended directly with no separator added here, so clause order in
            // the output follows this code order.
            if (binder.DiscardPaths)
                builder.Append(R.DescriptionDontIncludePaths);

            if (binder.PopulateVariable)
                builder.AppendFormat(R.DescriptionPopulateVar_f, binder.ResultVariable);

            if (binder.PopulateDataset)
                builder.AppendFormat(R.DescriptionPopulateDataset_f, binder.ResultDataset);

            // A sort clause is added only for Ascending or Descending; any other SortOrder adds
            // nothing.
            if (binder.SortOrder == SortOrder.Ascending)
                builder.Append(R.DescriptionSortInAscending);
            else if (binder.SortOrder == SortOrder.Descending)
                builder.Append(R.DescriptionSortInDescending);

            return builder.ToString();
        }

        #endregion
    }
}
