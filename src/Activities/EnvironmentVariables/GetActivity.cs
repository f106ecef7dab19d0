/*
 * Declares the environment-variable get activity, filed under the information category, and
 * describes a step by formatting its GetBinder settings into the shared builder.
 */
using BelveNex.Resources.Plugins.SystemPlugin;
using BelveNex.Plugins.SystemPlugin.Binders.EnvironmentVariables;
using BelveNex.Plugins.SystemPlugin.Actions;

namespace BelveNex.Plugins.SystemPlugin.Activities.EnvironmentVariables
{
    [ActivityMetadata(ResourceClass = typeof(R),
        LabelResource = "ActivityLabelEnvironmentVariablesGet", 
        TitleResource = "ActivityTitleEnvironmentVariablesGet",
        CategoryResource = "CategoryInformation",
        KeywordsResource = "KeywordsEnvVarsGet",
        HelpId = 1002302)]
    [LegacyActivity(ActionTag = "amgetenvironment")]
    [Activity(Id = "get", BelongsTo = typeof(EnvironmentVariablesAction), BinderType = typeof(GetBinder))]
    public class GetActivity : ActivityInfo
    {
        public override void DescribeStep(DescribeStepArgs args)
        {
            GetBinder binder = args.Binder as GetBinder;

            // The argument order fixes the placeholders: {0} is ResultVariable, {1} the variable
            // name and {2} the scope, which puts the target variable first, unlike the append
            // tagline.
            args.Builder.AppendFormat(R.ActivityTaglineEnvironmentVariablesGet, binder.ResultVariable, binder.Name, binder.EnvVarScope);
        }
    }
}
