
/*
 * Registers the display activity under the computer action, bound to DisplayBinder, and turns the
 * binder's screen settings into one sentence of step description text.
 */
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Binders.Computer;

using R = BelveNex.Resources.Plugins.SystemPlugin.R;
using System.Text;

namespace BelveNex.Plugins.SystemPlugin.Activities.Computer
{
    [Activity(Id = "display", BelongsTo = typeof(ComputerAction), BinderType = typeof(DisplayBinder))]
    [ActivityMetadata(ResourceClass = typeof(R),
                        LabelResource = "ActivityLabelDisplay",
                        TitleResource = "ActivityTitledisplay", 
                        CategoryResource = "CategoryAppearance", 
                        KeywordsResource = "KeywordsDisplay",
                        HelpId = 1001501)]
    [LegacyActivity(ActionTag = "amdisplay")]
    public class DisplayActivity : ActivityInfo
    {
        #region Overrides of ActivityInfo

        /// <summary>
        /// Gets the step description.
        /// </summary>
        /// <param name="args">The args.</param>
        public override void DescribeStep(DescribeStepArgs args)
        {
            StringBuilder builder = args.Builder;
            DisplayBinder binder = (DisplayBinder)args.Binder;

            // The five binder values fill format indices 0 to 4 of the ActivityDisplay template in
            // exactly this order: width, height, depth, frequency, device. Reordering the
            // arguments changes which setting appears in which slot of the text.
            builder.AppendFormat(string.Format(R.ActivityDisplay,
                binder.Width, binder.Height, binder.Depth, binder.Frequency, binder.Device));
        }

        #endregion
    }
}
