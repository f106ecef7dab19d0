/*
 * Declares the set-affinity activity and formats a single local-only tagline from the process
 * identifier and the requested affinity.
 */
using System.Text;
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Binders.Processes;
using BelveNex.Resources.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.Activities.Processes
{
    [ActivityMetadata(ResourceClass = typeof(R), 
        LabelResource = "ActivityLabelProcessesSetAffinity", 
        TitleResource = "ActivityTitleProcessesSetAffinity",
        CategoryResource = "CategoryControl",
        KeywordsResource = "KeywordsProcessesSetAffinity",
        HelpId = 1004503)]
    [Activity(Id = "setaffinity", BelongsTo = typeof(ProcessesAction), BinderType = typeof(SetAffinityBinder))]
    public class SetAffinityActivity: ActivityInfo
    {

        public override void DescribeStep(BelveNex.Plugins.DescribeStepArgs args)
        {
            SetAffinityBinder binder = args.Binder as SetAffinityBinder;

            StringBuilder stepBuilder = args.Builder;

            string process;
            // ProcessName is used when it has non-whitespace text. Otherwise ProcessId is used
            // even if it is also blank, which leaves {0} empty.
            if (!string.IsNullOrWhiteSpace(binder.ProcessName)) process = binder.ProcessName;
            else process = binder.ProcessId;

            // There is no remote variant here, and {1} receives Affinity through its default
            // string formatting.
            stepBuilder.AppendFormat(R.ActivityTaglineProcessesSetAffinityLocal_f, process, binder.Affinity);
        }
    }
}
