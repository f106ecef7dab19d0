/*
 * Holds the settings of an environment-variable listing step, which are the dataset that receives
 * the result and the variable scope. Load and Save move them between an AmlParam and the bound
 * properties after the base binder handles its own keys.
 */
using System.Windows;
using BelveNex.Plugins.SystemPlugin.Actions;

namespace BelveNex.Plugins.SystemPlugin.Binders.EnvironmentVariables
{
    public class ListBinder
        : EnvironmentVariableBinder
    {
        private string _ResultDataset;
        /// <summary>
        /// Validated read of the dataset name. It throws MissingRequiredParameterException under
        /// the PDataset key when the name is null, empty or only whitespace.
        /// </summary>
        public string RResultDataset
        {
            get
            {
                if (string.IsNullOrWhiteSpace(ResultDataset))
                    throw new MissingRequiredParameterException(PDataset);
                return ResultDataset;
            }
        }
        public string ResultDataset
        {
            get { return _ResultDataset; }
            set
            {
                _ResultDataset = value;
                RaisePropertyChanged("ResultDataset");
            }
        }

        public override void Load(AmlParam p, IContext context)
        {
            base.Load(p, context);
            ResultDataset = p.GetString(PDataset);
            EnvVarScope = p.GetEnum<VariableScope>(PEnvVarScope, VariableScope.User, false);
        }

        public override void Save(AmlParam p, IContext context)
        {
            base.Save(p, context);
            p.Set(PDataset, ResultDataset);
            p.Set(PEnvVarScope, EnvVarScope);
        }

    }
}
