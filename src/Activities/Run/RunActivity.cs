/*
 * Describes a run step as its command line, worded for a document or a program, followed by what
 * the step waits for after starting it.
 */
using System.Text;
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Actions.Run;
using BelveNex.Plugins.SystemPlugin.Binders.Run;
using BelveNex.Resources.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.Activities.Run
{
    [ActivityMetadata(ResourceClass = typeof(R), LabelResource = "ActivityLabelRun", TitleResource = "ActivityTitleRun", CategoryResource = "CategoryGeneral", KeywordsResource = "KeywordsRun", HelpId = 1004701)]
    [Activity(Id = "run", BelongsTo = typeof(RunAction), DefaultAttribute = "FILE", BinderType = typeof(RunBinder))]
    public class RunActivity : ActivityInfo
    {
        /// <summary>
        /// The command line, then what the step waits for after starting it.
        /// </summary>
        public override void DescribeStep(DescribeStepArgs args)
        {
            StringBuilder builder = args.Builder;
            RunBinder binder = (RunBinder)args.Binder;
            // RunAs picks the format: Document gets the document wording and every other run type
            // the program wording, with the command line filling the placeholder.
            builder.Append(string.Format(binder.RunAs == ApplicationRunType.Document ? R.ActivitySDRunDocument : R.ActivitySDRun, binder.CommandLine));
            // A post-run action other than the two waits adds nothing, so the description ends
            // with the command line.
            if (binder.PostRun == PostRunAction.WaitForEnd)
                builder.Append(R.ActivitySDRunWaitForEnd);
            else if (binder.PostRun == PostRunAction.WaitForInput)
                builder.Append(R.ActivitySDRunWaitForInput);
        }
    }
}
