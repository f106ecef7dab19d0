/*
 * Gives a timer-start step a fixed description taken from the resources, with no binder and no
 * parameters read.
 */
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Resources.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.Activities.Timer
{
    [ActivityMetadata(ResourceClass = typeof(R), LabelResource = "ActivityLabelTimerStart", TitleResource = "ActivityTitleTimerStart", CategoryResource = "CategoryGeneral", KeywordsResource = "KeywordsTimer", HelpId = 1005701)]
    [Activity(Id = "start", BelongsTo = typeof(TimerAction))]
    public class StartActivity : ActivityInfo
    {
        /// <summary>
        /// The description is fixed because the step takes no parameters.
        /// </summary>
        public override string GetStepDescription(AmlParam p)
        {
            // The parameter p is ignored, so every start step gets the same text.
            return R.ActivitySDTimerStart;
        }
    }
}
