/*
 * Describes a timer-read step from its ReadBinder, putting the result variable and the unit label
 * into one resource sentence.
 */
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Binders.Timer;
using BelveNex.Resources.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.Activities.Timer
{
    [ActivityMetadata(ResourceClass = typeof(R), LabelResource = "ActivityLabelTimerRead", TitleResource = "ActivityTitleTimerRead", CategoryResource = "CategoryInformation", KeywordsResource = "KeywordsTimer", HelpId = 1005703)]
    [Activity(Id = "read", BelongsTo = typeof(TimerAction), BinderType = typeof(ReadBinder))]
    public class ReadActivity : ActivityInfo
    {
        /// <summary>
        /// Names the variable that receives the elapsed time and the unit it is given in.
        /// </summary>
        public override void DescribeStep(DescribeStepArgs args)
        {
            ReadBinder binder = (ReadBinder)args.Binder;
            // The variable fills the first placeholder and the label that GetLabel returns for
            // Scale fills the second.
            args.Builder.Append(string.Format(R.ActivitySDTimerRead, binder.ResultVariable, binder.Scale.GetLabel()));
        }
    }
}
