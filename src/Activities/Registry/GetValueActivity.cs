/*
 * Declares the registry get-value activity and produces its description through
 * GetStepDescription, which builds its own binder from the step parameters instead of receiving
 * one.
 */
using System.Text;
using BelveNex.Plugins;
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Binders.Registry;
using BelveNex.Resources.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.Activities.Registry
{
    [LegacyActivity(Selector = "ACTION")]
    [ActivityMetadata(ResourceClass = typeof(R),
        LabelResource = "ActivityLabelRegistryGetValue",
        TitleResource = "ActivityTitleRegistryGetValue",
        CategoryResource = "CategoryValueInformation",
        KeywordsResource = "KeywordsRegistryGetValue",
        HelpId = 1004605)]
    [Activity(Id = "get_value", BelongsTo = typeof(RegistryAction), BinderType = typeof(GetValueBinder))]
    public class GetValueActivity : BelveNex.Plugins.ActivityInfo
    {
        public override string GetStepDescription(AmlParam p)
        {
            GetValueBinder binder = new GetValueBinder();
            // Key and ResultVar, read below, hold whatever Load sets from p, so this call must
            // come before they are used.
            binder.Load(p, null);

            StringBuilder stepBuilder = new StringBuilder();
            stepBuilder.Append(string.Format(R.ActivityGetValue, binder.Key, binder.ResultVar));

            // The description is returned as a new string instead of being appended to a caller's
            // builder.
            return stepBuilder.ToString();
        }
    }
}
