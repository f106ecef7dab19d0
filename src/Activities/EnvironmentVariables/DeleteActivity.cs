/*
 * Declares the environment-variable delete activity, linking it to EnvironmentVariablesAction and
 * DeleteBinder, and builds its step tagline from the binder.
 */
using BelveNex.Resources.Plugins.SystemPlugin;
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Binders.EnvironmentVariables;

namespace BelveNex.Plugins.SystemPlugin.Activities.EnvironmentVariables
{
    [ActivityMetadata(ResourceClass = typeof(R),
        LabelResource = "ActivityLabelEnvironmentVariablesDelete",
        TitleResource = "ActivityTitleEnvironmentVariablesDelete",
        CategoryResource = "CategoryControl",
        KeywordsResource = "KeywordsEnvVarsDelete",
        HelpId = 1002304)]
    [LegacyActivity(ActionTag = "amremoveenvironment")]
    [Activity(Id = "delete", BelongsTo = typeof(EnvironmentVariablesAction), BinderType = typeof(DeleteBinder))]
    public class DeleteActivity : ActivityInfo
    {
        public override void DescribeStep(DescribeStepArgs args)
        {
            DeleteBinder binder = args.Binder as DeleteBinder;

            // Only two arguments are passed, so the resource can use {0} for the variable name and
            // {1} for the scope; any higher placeholder index makes AppendFormat throw
            // FormatException.
            args.Builder.AppendFormat(R.ActivityTaglineEnvironmentVariablesDelete, binder.Name, binder.EnvVarScope);
        }
    }
}
