/*
 * Binds a get-environment-variable step: the variable name, the result variable that receives it,
 * and the scope (default User). Load and Save handle exactly those three keys.
 */
namespace BelveNex.Plugins.SystemPlugin.Binders.EnvironmentVariables
{
    using BelveNex.Plugins;
    using Actions;

    public class GetBinder : EnvironmentVariableBinder
    {
        public override void Load(AmlParam p, IContext context)
        {
            base.Load(p, context);

            Name = p.GetString(PEnvVarName);
            ResultVariable = p.GetString(PResultVariableName);
            // A missing "TYPE" key gives the User scope.
            EnvVarScope = p.GetEnum<BelveNex.Plugins.SystemPlugin.Actions.VariableScope>(PEnvVarScope, BelveNex.Plugins.SystemPlugin.Actions.VariableScope.User);
        }

        public override void Save(AmlParam p, IContext context)
        {
            base.Save(p, context);

            p.Set(PEnvVarName, Name);
            p.Set(PResultVariableName, ResultVariable);
            // The scope is written even when it is the User default, so it is always stored
            // explicitly.
            p.Set(PEnvVarScope, EnvVarScope);
        }
    }
}
