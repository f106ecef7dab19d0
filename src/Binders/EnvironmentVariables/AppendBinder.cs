/*
 * Binds an append-to-environment-variable step. Load reads the name, value, scope (default User)
 * and result variable from the parameter set, and Save writes all four back. The keys and
 * properties come from EnvironmentVariableBinder.
 */
namespace BelveNex.Plugins.SystemPlugin.Binders.EnvironmentVariables
{
    using BelveNex.Plugins;
    using Actions;

    public class AppendBinder : EnvironmentVariableBinder
    {
        public override void Load(AmlParam p, IContext context)
        {
            base.Load(p, context);

            Name = p.GetString(PEnvVarName);
            Value = p.GetString(PValue);
            // Scope falls back to User when "TYPE" is absent, matching the base class's DScope.
            EnvVarScope = p.GetEnum<BelveNex.Plugins.SystemPlugin.Actions.VariableScope>(PEnvVarScope, BelveNex.Plugins.SystemPlugin.Actions.VariableScope.User);
            ResultVariable = p.GetString(PResultVariableName);
        }

        public override void Save(AmlParam p, IContext context)
        {
            base.Save(p, context);

            p.Set(PEnvVarName, Name);
            p.Set(PValue, Value);
            p.Set(PEnvVarScope, EnvVarScope);
            // All four keys are written, even when a value is null.
            p.Set(PResultVariableName, ResultVariable);
        }
    }
}
