/*
 * Declares the registry rename-key activity and returns a one-line description made from a binder
 * it loads itself from the step parameters.
 */
using System.Linq;
using System.Text;
using BelveNex.Resources.Plugins.SystemPlugin;
using BelveNex.Plugins.SystemPlugin.Binders.Registry;
using BelveNex.Plugins.SystemPlugin.Actions;

namespace BelveNex.Plugins.SystemPlugin.Activities.Registry
{
    [LegacyActivity(Selector = "ACTION")]
    [Activity(Id = "rename_key", BelongsTo = typeof(RegistryAction), BinderType = typeof(RenameKeyBinder))]
    [ActivityMetadata(ResourceClass = typeof(R), 
        LabelResource = "ActivityLabelRegistryRenameKey",
        TitleResource = "ActivityTitleRegistryRenameKey",
        CategoryResource = "CategoryKey",
        KeywordsResource = "KeywordsRegistryRenameKey",
        HelpId = 1004607)]
    public class RenameKeyActivity : BelveNex.Plugins.ActivityInfo
    {
        public override string GetStepDescription(AmlParam p)
        {
            RenameKeyBinder binder = new RenameKeyBinder();
            binder.Load(p, null);

            StringBuilder stepBuilder = new StringBuilder();
            // {0} is Key and {1} is NewName. The builder holds only this one formatted string when
            // ToString is called.
            stepBuilder.Append(string.Format(R.ActivityRenameKey, binder.Key, binder.NewName));

            return stepBuilder.ToString();
        }
    }
}
