/*
 * Declares a loop-type registry activity with no BelongsTo owner and returns its description as a
 * string built from a freshly loaded LoopValuesBinder.
 */
using System;
using System.Linq;
using System.Text;
using BelveNex.Resources.Plugins.SystemPlugin;
using BelveNex.Plugins.SystemPlugin.Binders.Registry;

namespace BelveNex.Plugins.SystemPlugin.Activities.Registry
{
    [ActivityMetadata(ResourceClass = typeof(R),
       LabelResource = "ActivityLabelRegistryLoopValues",
       TitleResource = "ActivityTitleRegistryLoopValues",
       CategoryResource = "CategoryValueInformation",
       KeywordsResource = "KeywordsRegistryLoopValues",
       HelpId = 1003713)]
    [Activity(Id = "values", BinderType = typeof(LoopValuesBinder), Type = ActivityType.Loop)]
    public class LoopValuesActivity : ActivityInfo
    {
        public override string GetStepDescription(AmlParam p)
        {
            LoopValuesBinder binder = new LoopValuesBinder();
            binder.Load(p, null);

            StringBuilder stepBuilder = new StringBuilder();
            // {0} receives Key and {1} receives ResultVar, and both are set only by the Load call
            // above.
            stepBuilder.Append(string.Format(R.ActivityLoopValues, binder.Key, binder.ResultVar));

            return stepBuilder.ToString();
        }

    }
}
