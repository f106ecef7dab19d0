/*
 * Describes a registry create-key step. A new CreateKeyBinder is loaded from the step's AmlParam,
 * and its Key is inserted into the ActivityCreateKey template to give a one-sentence description.
 */
using System.Text;


using BelveNex.Plugins.SystemPlugin.Actions;

using R = BelveNex.Resources.Plugins.SystemPlugin.R;
using BelveNex.Plugins.SystemPlugin.Binders.Registry;

namespace BelveNex.Plugins.SystemPlugin.Activities.Registry
{
    [ActivityMetadata(ResourceClass = typeof(R),
        LabelResource = "ActivityLabelRegistryCreateKey", 
        TitleResource = "ActivityTitleRegistryCreateKey", 
        HelpId = 1004601, 
        CategoryResource = "CategoryKey",
        KeywordsResource = "KeywordsRegistryCreateKey")]
    [Activity(Id = "create_key", BelongsTo = typeof(RegistryAction), BinderType = typeof(CreateKeyBinder))]
    public class CreateKeyActivity : ActivityInfo
    {
        #region Overrides of ActivityInfo

        /// <summary>
        /// Gets the step description.
        /// </summary>
        public override string GetStepDescription(AmlParam p)
        {
            StringBuilder sb = new StringBuilder();
            CreateKeyBinder binder = new CreateKeyBinder();
            binder.Load(p, null);

            // Key fills argument 0 as-is; a null Key formats as empty text.
            sb.Append(string.Format(R.ActivityCreateKey, binder.Key));

            return sb.ToString();
        }

        #endregion
    }
}
