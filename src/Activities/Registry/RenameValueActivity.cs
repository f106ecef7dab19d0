/*
 * Declares the registry rename-value activity, whose description comes from loading a
 * RenameValueBinder from the step parameters and formatting three of its fields.
 */
using System.Linq;
using System.Text;
using BelveNex.Resources.Plugins.SystemPlugin;
using BelveNex.Plugins.SystemPlugin.Binders.Registry;
using BelveNex.Plugins.SystemPlugin.Actions;

namespace BelveNex.Plugins.SystemPlugin.Activities.Registry
{
    [ActivityMetadata(ResourceClass = typeof(R),
        LabelResource = "ActivityLabelRegistryRenameValue",
        TitleResource = "ActivityTitleRegistryRenameValue",
        CategoryResource = "CategoryValue", 
        KeywordsResource = "KeywordsRegistryRenameValue",
        HelpId = 1004608)]
    [LegacyActivity(Selector = "ACTION")]
    [Activity(Id = "rename_value", BelongsTo = typeof(RegistryAction), BinderType = typeof(RenameValueBinder))]
    public class RenameValueActivity : BelveNex.Plugins.ActivityInfo
    {
        public override string GetStepDescription(AmlParam p)
        {
            RenameValueBinder binder = new RenameValueBinder();
            binder.Load(p, null);

            StringBuilder stepBuilder = new StringBuilder();
            // The order is value name, key, new name for {0}, {1} and {2}; reordering these
            // arguments changes which text lands in each placeholder of R.ActivityRenameValue.
            stepBuilder.Append(string.Format(R.ActivityRenameValue, binder.ValueName,binder.Key, binder.NewName));

            return stepBuilder.ToString();
        }
    }
}
