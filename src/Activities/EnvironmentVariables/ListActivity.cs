/*
 * Declares the environment-variable list activity and formats the ListBinder's result dataset and
 * scope into a one-line step description.
 */
using BelveNex.Resources.Plugins.SystemPlugin;
using BelveNex.Plugins.SystemPlugin.Binders.EnvironmentVariables;
using BelveNex.Plugins.SystemPlugin.Actions;

namespace BelveNex.Plugins.SystemPlugin.Activities.EnvironmentVariables
{
    [ActivityMetadata(ResourceClass = typeof(R),
        LabelResource = "ActivityLabelEnvironmentVariablesList",
        TitleResource = "ActivityTitleEnvironmentVariablesList",
        CategoryResource = "CategoryInformation", 
        KeywordsResource = "KeywordsEnvVarsList",
        HelpId = 1002303)]
    [LegacyActivity(ActionTag = "amlistenvironmentvariables")]
    [Activity(Id = "list", BelongsTo = typeof(EnvironmentVariablesAction), BinderType = typeof(ListBinder))]
    public class ListActivity : ActivityInfo
    {
        public override void DescribeStep(DescribeStepArgs args)
        {
            ListBinder binder = args.Binder as ListBinder;

            // {0} receives the ResultDataset name and {1} the scope; unlike the other
            // environment-variable taglines, no variable name is passed.
            args.Builder.AppendFormat(R.ActivityTaglineEnvironmentVariablesList, binder.ResultDataset, binder.EnvVarScope);
        }
    }
}
