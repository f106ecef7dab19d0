/*
 * Gives a WMI query step a fixed description from the resources, with no binder and no parameters
 * read.
 */
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Resources.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.Activities.WMI
{
    [ActivityMetadata(ResourceClass = typeof(R), LabelResource = "ActivityLabelWMIQuery", TitleResource = "ActivityTitleWMIQuery", CategoryResource = "CategoryInformation", KeywordsResource = "KeywordsWMI", HelpId = 1006701)]
    [Activity(Id = "query", BelongsTo = typeof(WMIAction))]
    public class WMIQueryActivity : ActivityInfo
    {
        /// <summary>
        /// The action declares no parameters, so the description is fixed.
        /// </summary>
        public override string GetStepDescription(AmlParam p)
        {
            // The parameter p is ignored, so every query step is described the same way.
            return R.ActivitySDWMIQuery;
        }
    }
}
