/*
 * Holds an environment-variable assignment step (variable name, value, scope and an overwrite
 * flag) and moves it between an AmlParam and the bound properties, each override calling the base
 * binder first.
 */
using System.Windows;
using BelveNex.Plugins.SystemPlugin.Actions;

namespace BelveNex.Plugins.SystemPlugin.Binders.EnvironmentVariables
{
    public class SetBinder
        : EnvironmentVariableBinder
    {
        /// <summary>
        /// Starts true, which matches the true that Load passes when it reads POverwrite.
        /// </summary>
        private bool _Overwrite = true;
        public bool Overwrite
        {
            get { return _Overwrite; }
            set
            {
                _Overwrite = value;
                RaisePropertyChanged("Overwrite");
            }
        }

        /// <summary>
        /// Unlike the listing binder, this step reads the variable name and value as well as the
        /// scope.
        /// </summary>
        public override void Load(AmlParam p, IContext context)
        {
            base.Load(p, context);
            Name = p.GetString(PEnvVarName);
            EnvVarScope = p.GetEnum<VariableScope>(PEnvVarScope, VariableScope.User, false);
            Overwrite = p.GetBoolean(POverwrite, true);
            Value = p.GetString(PValue);
        }

        public override void Save(AmlParam p, IContext context)
        {
            base.Save(p, context);
            p.Set(PEnvVarName, Name);
            p.Set(PEnvVarScope, EnvVarScope);
            p.Set(PValue, Value);
            p.Set(POverwrite, Overwrite, true);
        }
    }
}
