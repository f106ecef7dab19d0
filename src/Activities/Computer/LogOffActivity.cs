/*
 * Registers the log-off activity under the computer action. A step is described as a fixed
 * sentence, followed by a force note when LogOffBinder.IsForce is set.
 */
using System.Text;

using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Binders.Computer;

using R = BelveNex.Resources.Plugins.SystemPlugin.R;

namespace BelveNex.Plugins.SystemPlugin.Activities.Computer
{
    [ActivityMetadata(ResourceClass = typeof(R),
        LabelResource = "ActivityLabelClipboardlogoff",
        TitleResource = "ActivityTitleClipboardLogoff", 
        CategoryResource = "CategorySession", 
        KeywordsResource = "KeywordsClipboardLogoff",
        HelpId = 1001504)]
    [LegacyActivity(ActionTag = "amlogoff")]
    [Activity(Id = "log_off", BelongsTo = typeof(ComputerAction), BinderType = typeof(LogOffBinder))]
    public class LogOffActivity : ActivityInfo
    {
        #region Overrides of ActivityInfo

        /// <summary>
        /// Gets the step description.
        /// </summary>
        /// <param name="args">The args.</param>
        public override void DescribeStep(DescribeStepArgs args)
        {
            StringBuilder builder = args.Builder;
            LogOffBinder binder = (LogOffBinder)args.Binder;

            builder.AppendFormat(R.ActivitySDClipboardlogoff);
            // The force note is appended straight after the base sentence with no separator added
            // here. Restart and shutdown reuse the same ActivityLogoffForcefly text.
            if (binder.IsForce)
            {
                builder.AppendFormat(R.ActivityLogoffForcefly);
            }
        }

        #endregion
    }
}
