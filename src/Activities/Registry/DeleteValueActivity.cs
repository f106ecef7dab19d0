/*
 * Describes a registry delete-value step from a freshly loaded DeleteValueBinder. It chooses
 * between a default-value sentence and a named-value sentence.
 */
using System.Text;

using BelveNex.Plugins.SystemPlugin.Actions;

using R = BelveNex.Resources.Plugins.SystemPlugin.R;
using BelveNex.Plugins.SystemPlugin.Binders.Registry;

namespace BelveNex.Plugins.SystemPlugin.Activities.Registry
{
    [ActivityMetadata(ResourceClass = typeof(R),
        LabelResource = "ActivityLabelRegistryDeleteValue", 
        TitleResource = "ActivityTitleRegistryDeleteValue", 
        HelpId = 1004604, 
        CategoryResource = "CategoryValue",
        KeywordsResource = "KeywordsRegistryDeleteValue")]
    [Activity(Id = "delete_value", BelongsTo = typeof(RegistryAction), BinderType = typeof(DeleteValueBinder))]

    [LegacyActivity(Selector = "ACTION")]
    public class DeleteValueActivity : ActivityInfo
    {
        #region Overrides of ActivityInfo

        /// <summary>
        /// Gets the step description.
        /// </summary>
        public override string GetStepDescription(AmlParam p)
        {
            StringBuilder sb = new StringBuilder();
            DeleteValueBinder binder = new DeleteValueBinder();
            binder.Load(p, null);

            // A null or empty ValueName describes deleting the key's default value with Key as the
            // only argument. Otherwise ValueName and Key are arguments 0 and 1.
            if (string.IsNullOrEmpty(binder.ValueName))
                sb.Append(string.Format(R.ActivityDeleteDefaultValue, binder.Key));
            else
                sb.Append(string.Format(R.ActivityDeleteValue, binder.ValueName, binder.Key));

            return sb.ToString();
        }

        #endregion
    }
}
