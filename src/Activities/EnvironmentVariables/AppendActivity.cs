/*
 * Declares the environment-variable append activity through attributes that link it to
 * EnvironmentVariablesAction and AppendBinder; DescribeStep writes one formatted tagline into the
 * builder the caller supplies.
 */
using BelveNex.Resources.Plugins.SystemPlugin;
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Binders.EnvironmentVariables;

namespace BelveNex.Plugins.SystemPlugin.Activities.EnvironmentVariables
{
    [ActivityMetadata(ResourceClass = typeof(R),
        LabelResource = "ActivityLabelEnvironmentVariablesAppend",
        TitleResource = "ActivityTitleEnvironmentVariablesAppend",
        CategoryResource = "CategoryControl",
        KeywordsResource = "KeywordsEnvVarsAppend",
        HelpId = 1002301)]
    [LegacyActivity(ActionTag = "amappendenvironment")]
    [Activity(Id = "append", BelongsTo = typeof(EnvironmentVariablesAction), BinderType = typeof(AppendBinder))]
    public class AppendActivity : ActivityInfo
    {
        public override void DescribeStep(DescribeStepArgs args)
        {
            AppendBinder binder = args.Binder as AppendBinder;

            // The resource's {0}, {1} and {2} receive value, name and scope in that order.
            // args.Binder must be an AppendBinder, because the 'as' cast gives null for any other
            // type and this line would then throw NullReferenceException.
            args.Builder.AppendFormat(R.ActivityTaglineEnvironmentVariablesAppend, binder.Value, binder.Name, binder.EnvVarScope);
        }
    }
}
