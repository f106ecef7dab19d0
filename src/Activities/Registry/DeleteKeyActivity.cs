/*
 * Describes a registry delete-key step. A new DeleteKeyBinder is loaded from the step's AmlParam,
 * and its Key is placed into the ActivityDeleteKey template, giving a single sentence.
 */
using System.Text;

using BelveNex.Plugins.SystemPlugin.Actions;

using R = BelveNex.Resources.Plugins.SystemPlugin.R;
using BelveNex.Plugins.SystemPlugin.Binders.Registry;

namespace BelveNex.Plugins.SystemPlugin.Activities.Registry
{
    [LegacyActivity(Selector = "ACTION")]
    [Activity(Id = "delete_key", BelongsTo = typeof(RegistryAction), BinderType = typeof(DeleteKeyBinder))]

    [ActivityMetadata(ResourceClass = typeof(R),
        LabelResource = "ActivityLabelRegistryDeleteKey", 
        TitleResource = "ActivityTitleRegistryDeleteKey", 
        HelpId = 1004603, 
        CategoryResource = "CategoryKey",
        KeywordsResource = "KeywordsRegistryDeleteKey")]
    public class DeleteKeyActivity : ActivityInfo
    {
        #region Overrides of ActivityInfo

        /// <summary>
        /// Gets the step description.
        /// </summary>
        public override string GetStepDescription(AmlParam p)
        {
            StringBuilder sb = new StringBuilder();
            DeleteKeyBinder binder = new DeleteKeyBinder();
            binder.Load(p, null);

            // Key is passed unchanged as argument 0; a null Key formats as empty text.
            sb.Append(string.Format(R.ActivityDeleteKey, binder.Key));

            return sb.ToString();
        }

        #endregion
    }
}
