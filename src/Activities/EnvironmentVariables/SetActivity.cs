/*
 * Declares the environment-variable set activity and writes its tagline, adding a second fragment
 * when the step is configured not to overwrite.
 */
using BelveNex.Resources.Plugins.SystemPlugin;
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Binders.EnvironmentVariables;

namespace BelveNex.Plugins.SystemPlugin.Activities.EnvironmentVariables
{
    [ActivityMetadata(ResourceClass = typeof(R),
        LabelResource = "ActivityLabelEnvironmentVariablesSet",
        TitleResource = "ActivityTitleEnvironmentVariablesSet",
        CategoryResource = "CategoryControl",
        KeywordsResource = "KeywordsEnvVarsSet",
        HelpId = 1002305)]
    [LegacyActivity(ActionTag = "amsetenvironment")]
    [Activity(Id = "set", BelongsTo = typeof(EnvironmentVariablesAction), BinderType = typeof(SetBinder))]
    public class SetActivity : ActivityInfo
    {
        public override void DescribeStep(DescribeStepArgs args)
        {
            SetBinder binder = args.Binder as SetBinder;
            // The order here is name, scope, value, not the append tagline's value, name, scope,
            // so the resource placeholders must follow this order.
            args.Builder.AppendFormat(R.ActivityTaglineEnvironmentVariablesSet, binder.Name, binder.EnvVarScope, binder.Value);

            if (!binder.Overwrite)
            {
                // AppendFormat gets no arguments here, so this resource must contain no {n} items
                // and must double any literal braces, or a FormatException is thrown.
                args.Builder.AppendFormat(R.ActivityTaglineEnvironmentVariablesSetDNO);
            }
        }
    }
}
