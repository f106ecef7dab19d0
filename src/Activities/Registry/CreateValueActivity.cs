/*
 * Describes a registry write-value step from a freshly loaded CreateValueBinder. The sentence
 * names the data, the value name when there is one, the key, and a value-type label.
 */
using System;
using System.Text;

using BelveNex.Plugins.SystemPlugin.Actions;

using R = BelveNex.Resources.Plugins.SystemPlugin.R;
using BelveNex.Plugins.SystemPlugin.Binders.Registry;

namespace BelveNex.Plugins.SystemPlugin.Activities.Registry
{
    [ActivityMetadata(ResourceClass = typeof(R),
        LabelResource = "ActivityLabelRegistryCreateValue", 
        TitleResource = "ActivityTitleRegistryCreateValue", 
        HelpId = 1004602, 
        CategoryResource = "CategoryValue",
        KeywordsResource = "KeywordsRegistryCreateValue")]
    [Activity(Id = "write_value", BelongsTo = typeof(RegistryAction), BinderType = typeof(CreateValueBinder))]
    
    [LegacyActivity(Selector = "ACTION")]
    public class CreateValueActivity : ActivityInfo
    {
        #region Overrides of ActivityInfo

        /// <summary>
        /// Gets the step description.
        /// </summary>
        public override string GetStepDescription(AmlParam p)
        {
            StringBuilder sb = new StringBuilder();
            CreateValueBinder binder = new CreateValueBinder();
            binder.Load(p, null);

            String valueType = String.Empty;

            // Only StringValue gets the string label; every other RegistryValueKindMethod is
            // labelled with the DWORD text.
            if (binder.RegistryValueKindMethod == RegistryValueKindMethod.StringValue)
            {
                valueType = R.String;                                    
            }
            else
            {
                valueType = R.DWORDString;
            }

            // A null or empty ValueName selects the default-value template, which takes three
            // arguments (data, key, type) instead of four. For example, data "1" under an unnamed
            // value never mentions a name.
            if (String.IsNullOrEmpty(binder.ValueName))
                sb.Append(string.Format(R.ActivityCreateDefaultValue, binder.ValueData, binder.Key, valueType));
            else
                sb.Append(string.Format(R.ActivityCreateValue, binder.ValueData, binder.ValueName, binder.Key, valueType));
            
            return sb.ToString();
        }

        #endregion
    }
}
