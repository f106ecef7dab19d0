/*
 * Gives a timer-stop step a fixed description taken from the resources, with no binder and no
 * parameters read.
 */
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Resources.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.Activities.Timer
{
    [ActivityMetadata(ResourceClass = typeof(R), LabelResource = "ActivityLabelTimerStop", TitleResource = "ActivityTitleTimerStop", CategoryResource = "CategoryGeneral", KeywordsResource = "KeywordsTimer", HelpId = 1005702)]
    [Activity(Id = "stop", BelongsTo = typeof(TimerAction))]
    public class StopActivity : ActivityInfo
    {
        /// <summary>
        /// The description is fixed because the step takes no parameters.
        /// </summary>
        public override string GetStepDescription(AmlParam p)
        {
            // The parameter p is ignored, so every stop step gets the same text.
            return R.ActivitySDTimerStop;
        }
    }
}
