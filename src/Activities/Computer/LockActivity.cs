/*
 * Registers the lock activity under the computer action. It declares no binder type, and its
 * description is one fixed resource sentence that ignores all step settings.
 */
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Binders.Computer;

using R = BelveNex.Resources.Plugins.SystemPlugin.R;
using System.Text;

namespace BelveNex.Plugins.SystemPlugin.Activities.Computer
{
    [ActivityMetadata(ResourceClass = typeof(R),
        LabelResource = "ActivityLabelClipboardLock", 
        TitleResource = "ActivityTitleClipboardLock", 
        CategoryResource = "CategorySession", 
        KeywordsResource = "KeywordsClipboardLock",
        HelpId = 1001503)]
    [LegacyActivity(ActionTag = "amlockworkstation")]
    [Activity(Id = "lock", BelongsTo = typeof(ComputerAction))]
    public class LockActivity : ActivityInfo
    {
        #region Overrides of ActivityInfo

        /// <summary>
        /// Gets the step description.
        /// </summary>
        public override void DescribeStep(DescribeStepArgs args)
        {
            StringBuilder builder = args.Builder;
            // args.Binder is never read, so every lock step produces identical text.
            builder.AppendFormat(string.Format(R.ActivitySDClipboardLock));
        }

        #endregion
    }
}
