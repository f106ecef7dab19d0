using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Actions.Run;
using BelveNex.Resources.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.Activities.Timer
{
    [ActivityMetadata(ResourceClass = typeof(R), LabelResource = "ActivityLabelTimerRead", TitleResource = "ActivityTitleTimerRead", CategoryResource = "CategoryInformation", KeywordsResource = "KeywordsTimer", HelpId = 1005703)]
    [Activity(Id = "read", BelongsTo = typeof(TimerAction))]
    public class ReadActivity : ActivityInfo
    {
        /// <summary>
        /// Names the variable that receives the elapsed time and the unit it is given in.
        /// </summary>
        public override string GetStepDescription(AmlParam p)
        {
            TimeScaleType scale = p.GetEnum<TimeScaleType>(TimerAction.ParamScale, TimeScaleType.Milliseconds);
            return string.Format(R.ActivitySDTimerRead, p.GetString(TimerAction.ParamResultVariable), scale.GetLabel());
        }
    }
}
