/*
 * Declares the registry read-value activity and returns a description whose wording changes when
 * no value name is given.
 */
using System.Linq;
using System.Text;
using BelveNex.Resources.Plugins.SystemPlugin;
using BelveNex.Plugins.SystemPlugin.Binders.Registry;
using BelveNex.Plugins.SystemPlugin.Actions;

namespace BelveNex.Plugins.SystemPlugin.Activities.Registry
{
    [ActivityMetadata(ResourceClass = typeof(R), 
        LabelResource = "ActivityLabelRegistryReadValue",
        TitleResource = "ActivityTitleRegistryReadValue", 
        CategoryResource = "CategoryValue",
        KeywordsResource = "KeywordsRegistryReadValue",
        HelpId = 1004606)]
    [LegacyActivity(Selector = "ACTION")]
    [Activity(Id = "read_value", BelongsTo = typeof(RegistryAction), BinderType = typeof(ReadValueBinder))]
    public class ReadValueActivity : BelveNex.Plugins.ActivityInfo
    {
        public override string GetStepDescription(AmlParam p)
        {
            ReadValueBinder binder = new ReadValueBinder();
            // Load must fill ValueName before the emptiness check below chooses the wording.
            binder.Load(p, null);

            StringBuilder stepBuilder = new StringBuilder();
            // A null or empty ValueName selects the default-value resource, with {0} as the key
            // and {1} as the result variable. Otherwise ValueName, key and result variable fill
            // {0} to {2}; for example, ValueName "Path" uses R.ActivityReadValue.
            if (string.IsNullOrEmpty(binder.ValueName))
                stepBuilder.Append(string.Format(R.ActivityReadDefaultValue, binder.Key, binder.ResultVar));
            else
                stepBuilder.Append(string.Format(R.ActivityReadValue, binder.ValueName, binder.Key, binder.ResultVar));

            return stepBuilder.ToString();
        }
    }
}
