/*
 * Binds a printer query step: where the result goes (a variable and an optional dataset) and
 * whether the query runs locally or on a remote machine with its domain, user name and password.
 * Load settles the scope from several AmlParam entries before it reads the remote fields. Load and
 * Save touch those remote fields only for the Remote scope, passing the password through the
 * context's decryption and encryption.
 */
using BelveNex.Plugins.SystemPlugin.Actions;
using CMachineScopes = BelveNex.Plugins.SystemPlugin.Actions.MachineScopes;

namespace BelveNex.Plugins.SystemPlugin.Binders.Printer
{
    public class GetBinder
        : GenericBinder
    {
        #region Constants

        /// <summary>
        /// Key of the AmlParam entry that names the scope as an enum value.
        /// </summary>
        private const string PMachineScopes = "machine";

        #endregion

        private string _ResultVariable;
        public string ResultVariable
        {
            get { return _ResultVariable; }
            set
            {
                _ResultVariable = value;
                RaisePropertyChanged("ResultVariable");
            }
        }

        private string _Dataset;
        public string Dataset
        {
            get { return _Dataset; }
            set
            {
                _Dataset = value;
                RaisePropertyChanged("Dataset");
            }
        }

        private CMachineScopes _MachineScopes;
        public CMachineScopes MachineScopes
        {
            get { return _MachineScopes; }
            set
            {
                _MachineScopes = value;
                RaisePropertyChanged("MachineScopes");
            }
        }

        private string _Computer;
        public string Computer
        {
            get { return _Computer; }
            set
            {
                _Computer = value;
                RaisePropertyChanged("Computer");
            }
        }

        private string _Domain;
        public string Domain
        {
            get { return _Domain; }
            set
            {
                _Domain = value;
                RaisePropertyChanged("Domain");
            }
        }

        private string _Username;
        public string Username
        {
            get { return _Username; }
            set
            {
                _Username = value;
                RaisePropertyChanged("Username");
            }
        }

        private string _Password;
        public string Password
        {
            get { return _Password; }
            set
            {
                _Password = value;
                RaisePropertyChanged("Password");
            }
        }

        /// <summary>
        /// Each R-prefixed property returns its value or throws MissingRequiredParameterException
        /// carrying the AmlParam key the value comes from, e.g. RESULTVARIABLE here. Password has
        /// no such accessor.
        /// </summary>
        public string RResultVariable
        {
            get
            {
                if (string.IsNullOrEmpty(ResultVariable))
                    throw new MissingRequiredParameterException("RESULTVARIABLE");

                return ResultVariable;
            }
        }


        public string RComputer
        {
            get
            {
                if (string.IsNullOrEmpty(Computer))
                    throw new MissingRequiredParameterException("REMOTEMACHINE");

                return Computer;
            }
        }

        public string RDomain
        {
            get
            {
                if (string.IsNullOrEmpty(Domain))
                    throw new MissingRequiredParameterException("REMOTEDOMAIN");

                return Domain;
            }
        }

        public string RUsername
        {
            get
            {
                if (string.IsNullOrEmpty(Username))
                    throw new MissingRequiredParameterException("REMOTEUSERNAME");

                return Username;
            }
        }

        public override void Load(AmlParam p, IContext context)
        {
            base.Load(p, context);


            ResultVariable = p.GetString("RESULTVARIABLE");
            Dataset = p.GetString("RESULTDATASET");
            // Later checks override earlier ones: first the machine entry, then a true Local flag,
            // then a true Remote flag, then a present REMOTEMACHINE entry. For example,
            // machine=Local with a REMOTEMACHINE entry ends as Remote, and Local and Remote both
            // true ends as Remote.
            MachineScopes = p.GetEnum<CMachineScopes>(PMachineScopes, false);
            if (p.GetBoolean("Local"))
                MachineScopes = CMachineScopes.Local;

            if (p.GetBoolean("Remote"))
                MachineScopes = CMachineScopes.Remote;

            if (p.Has("REMOTEMACHINE"))
                MachineScopes = CMachineScopes.Remote;

            if (MachineScopes == CMachineScopes.Remote)
            {
                Computer = p.GetString("REMOTEMACHINE");
                Domain = p.GetString("REMOTEDOMAIN");
                Username = p.GetString("REMOTEUSERNAME");
				// The stored password is encrypted. Decryption runs only for a non-empty value, so
				// Password keeps its previous value when none is stored.
				var enc = p.GetString("REMOTEPASSWORD");
				if (!string.IsNullOrEmpty(enc))
				{
					Password = context.Decrypt(enc);
				}
            }

        }

        public override void Save(AmlParam p, IContext context)
        {
            base.Save(p, context);
            p.Set("RESULTVARIABLE", ResultVariable);

            // RESULTDATASET is optional and is left out when empty, while RESULTVARIABLE is
            // written in every case.
            if (!string.IsNullOrEmpty(Dataset))
                p.Set("RESULTDATASET", Dataset);

            // This method writes no machine entry; the REMOTEMACHINE entry written here is what
            // lets Load infer Remote on reload.
            if (MachineScopes == CMachineScopes.Remote)
            {
				p.Set("REMOTEMACHINE", Computer);
                p.Set("REMOTEDOMAIN", Domain);
                p.Set("REMOTEUSERNAME", Username);
				// An empty password is not written, and a non-empty one is stored encrypted, the
				// reverse of the decryption in Load.
				if (!string.IsNullOrEmpty(Password))
					p.Set("REMOTEPASSWORD", context.Encrypt(Password));
            }

        }
    }

}
