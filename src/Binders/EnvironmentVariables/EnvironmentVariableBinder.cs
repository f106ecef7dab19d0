/*
 * Base binder shared by the environment-variable steps. It holds the key names, the bindable Name,
 * Value, ResultVariable and scope properties, and the R-prefixed getters that reject blank
 * required values. Derived binders choose which keys Load and Save handle. Variables lists the
 * names of the variables currently defined in the selected scope, read fresh from the process
 * environment on each access.
 */
namespace BelveNex.Plugins.SystemPlugin.Binders.EnvironmentVariables
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using BelveNex.Plugins;
    using BelveNex.Utilities;
    using Actions;

    public abstract class EnvironmentVariableBinder : GenericBinder
    {
        public const string PEnvVarName = "NAME";
        public const string PEnvVarScope = "TYPE";
        public const string PResultVariableName = "RESULTVARIABLE";

        public const string PValue = "VALUE";
        public const string PDataset = "RESULTDATASET";
        public const string POverwrite = "OVERWRITE";
        /// <summary>
        /// User is the scope the derived binders fall back to when "TYPE" is absent.
        /// </summary>
        public const BelveNex.Plugins.SystemPlugin.Actions.VariableScope DScope = BelveNex.Plugins.SystemPlugin.Actions.VariableScope.User;

        private String _Name;
        private String _ResultVariable;
        private String _Value;
        private BelveNex.Plugins.SystemPlugin.Actions.VariableScope _EnvVarScope;

        public String RName
        {
            get
            {
                // Whitespace-only names are rejected here too, unlike the IsNullOrEmpty checks in
                // the computer binders.
                if (String.IsNullOrWhiteSpace(Name))
                {
                    throw new MissingRequiredParameterException(PEnvVarName);
                }
                return Name;
            }
        }

        public String Name
        {
            get => _Name;
            set
            {
                _Name = value;
                RaisePropertyChanged("Name");
            }
        }

        public String RResultVariable
        {
            get
            {
                // Whitespace-only result names also throw, and the error names the
                // "RESULTVARIABLE" key.
                if (String.IsNullOrWhiteSpace(ResultVariable))
                {
                    throw new MissingRequiredParameterException(PResultVariableName);
                }
                return ResultVariable;
            }
        }

        public String ResultVariable
        {
            get => _ResultVariable;
            set
            {
                _ResultVariable = value;
                RaisePropertyChanged("ResultVariable");
            }
        }

        public String Value
        {
            get => _Value;
            set
            {
                _Value = value;
                RaisePropertyChanged("Value");
            }
        }

        public BelveNex.Plugins.SystemPlugin.Actions.VariableScope EnvVarScope
        {
            get => _EnvVarScope;
            set
            {
                _EnvVarScope = value;
                RaisePropertyChanged("EnvVarScope");
            }
        }

        /// <summary>
        /// Builds a new list on every read, so it reflects the environment at that moment and a
        /// change of EnvVarScope.
        /// </summary>
        public IList<String> Variables
        {
            get
            {
                // User is the starting target. Only Machine and Process replace it, so the User
                // scope and any other value query the user's variables.
                EnvironmentVariableTarget target = EnvironmentVariableTarget.User;
                IList<String> output = new List<String>();

                switch (EnvVarScope)
                {
                    case Actions.VariableScope.Machine:
                        target = EnvironmentVariableTarget.Machine;
                        break;
                    case Actions.VariableScope.Process:
                        target = EnvironmentVariableTarget.Process;
                        break;
                }

                IDictionary variables = Environment.GetEnvironmentVariables(target);

                if(variables != null)
                {
                    // Only the names are collected; the values in the dictionary are ignored.
                    foreach (string key in variables.Keys)
                    {
                        output.Add(key);
                    }
                }

                return output;
            }
        }
    }
}
