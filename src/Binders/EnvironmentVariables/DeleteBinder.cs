/*
 * Binds a delete-environment-variable step to only a name and a scope (default User). Load and
 * Save handle just those two keys from the shared base binder.
 */
namespace BelveNex.Plugins.SystemPlugin.Binders.EnvironmentVariables
{
    using BelveNex.Plugins;
    using Actions;

    public class DeleteBinder : EnvironmentVariableBinder
    {
        public override void Load(AmlParam p, IContext context)
        {
            base.Load(p, context);

            Name = p.GetString(PEnvVarName);
            // With no "TYPE" key the scope is User.
            EnvVarScope = p.GetEnum<BelveNex.Plugins.SystemPlugin.Actions.VariableScope>(PEnvVarScope, BelveNex.Plugins.SystemPlugin.Actions.VariableScope.User);
        }

        public override void Save(AmlParam p, IContext context)
        {
            base.Save(p, context);

            p.Set(PEnvVarName, Name);
            p.Set(PEnvVarScope, EnvVarScope);
        }
    }
}
