/*
 * Base class for the service binders. It holds the target machine, either local or a remote
 * machine with domain, user and password, along with the chosen service name. It can also fill a
 * bindable list with the display names of that machine's services. Load switches to remote mode
 * only when a non-blank remote machine is stored, and Save writes the remote keys only in that
 * mode. Passwords pass through the plugin context: they are decrypted on Load when the context
 * reports them encrypted, and encrypted on Save. Derived binders such as InstallBinder call these
 * Load and Save overrides before handling their own keys.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using BelveNex.Plugins.SystemPlugin.ServiceManagers;

namespace BelveNex.Plugins.SystemPlugin.Binders.Services
{
    public abstract class ServicesBinder : GenericBinder
    {

        #region AML document parameter Ids
        public const string PRemoteMachine = "REMOTEMACHINE";
        public const string PRemoteDomain = "REMOTEDOMAIN";
        public const string PRemoteUsername = "REMOTEUSERNAME";
        public const string PRemotePassword = "REMOTEPASSWORD";
        public const string PName = "SERVICE";
        #endregion

        #region Properties
        /// <summary>
        /// This value is passed to GetAllServices whenever the service list is rebuilt.
        /// </summary>
        private bool _ShowDevices = false;
        public bool ShowDevices
        {
            get { return _ShowDevices; }
            set
            {
                _ShowDevices = value;
                RaisePropertyChanged("ShowDevices");
            }
        }
        /// <summary>
        /// One collection instance lasts for the object's lifetime. RebuildServiceList clears and
        /// refills it, so anything bound to ServiceList sees the changes through the collection's
        /// own notifications.
        /// </summary>
        private ObservableCollection<String> _ServiceList = new ObservableCollection<string>();

        /// <summary>
        /// Returns true only when all four remote fields are non-blank; a single blank field gives
        /// false.
        /// </summary>
        public bool ValidateCredentials()
        {
            if (!(string.IsNullOrWhiteSpace(RemoteMachine) || string.IsNullOrWhiteSpace(RemoteDomain) || string.IsNullOrWhiteSpace(RemoteUsername) || string.IsNullOrWhiteSpace(RemotePassword)))
            {
                return true;
            }
            return false;
        }

        public void RebuildServiceList()
        {
            // The list is emptied first, so it stays empty when no manager is created below.
            _ServiceList.Clear();
            // With UseRemote set, a RemoteManager is created only when ValidateCredentials passes;
            // otherwise sm is null and nothing is listed. Without UseRemote a LocalManager is
            // used. The using block disposes whichever manager was created and skips a null one.
            using (SystemManager sm = UseRemote?(ValidateCredentials()?(SystemManager)new RemoteManager(RemoteMachine, RemoteDomain, RemoteUsername, RemotePassword):null):new LocalManager())
            {
                if (sm != null)
                {
                    // Connect must be called before GetAllServices on the same manager.
                    sm.Connect();
                    foreach (Service serv in sm.GetAllServices(ShowDevices))
                    {
                        _ServiceList.Add(serv.DisplayName);
                    }
                }
            }
        }

        public ObservableCollection<string> ServiceList
        {
            get { return _ServiceList; }
        }

        private string _ServiceName;

        public string ServiceName
        {
            get { return _ServiceName; }
            set { _ServiceName = value; RaisePropertyChanged("ServiceName"); }
        }

        private string _RemoteMachine;

        public string RemoteMachine
        {
            get { return _RemoteMachine; }
            set { _RemoteMachine = value; RaisePropertyChanged("RemoteMachine"); }
        }

        private string _RemoteDomain;

        public string RemoteDomain
        {
            get { return _RemoteDomain; }
            set { _RemoteDomain = value; RaisePropertyChanged("RemoteDomain"); }
        }

        private string _RemoteUsername;

        public string RemoteUsername
        {
            get { return _RemoteUsername; }
            set 
            {
                // Splits a combined account on '@' or '\\' so that the domain part can be moved
                // into RemoteDomain.
                String[] temp = value.Split(new char[]{'@', '\\'});
                if (temp.Length == 2)
                {
                    // Example: "DOMAIN\\admin" splits into "DOMAIN" and "admin" and contains a
                    // backslash, so the user index is 1 and RemoteDomain becomes "DOMAIN".
                    // "admin@DOMAIN" gives index 0, user "admin" and domain "DOMAIN". Text with no
                    // separator, or with more than one, is kept whole.
                    int user = value.Contains("\\") ? 1 : 0;
                    _RemoteUsername = temp[user];
                    RemoteDomain = temp[1 - user];
                }
                else
                {
                    _RemoteUsername = value;
                }
                RaisePropertyChanged("RemoteUsername"); 
            }
        }

        private string _RemotePassword;

        public string RemotePassword
        {
            get { return _RemotePassword; }
            set { _RemotePassword = value; RaisePropertyChanged("RemotePassword"); }
        }

        private bool _UseLocal;

        public bool UseLocal
        {
            get { return _UseLocal; }
            set { _UseLocal = value; RaisePropertyChanged("UseLocal"); }
        }

        private bool _UseRemote;

        public bool UseRemote
        {
            get { return _UseRemote; }
            set { _UseRemote = value; RaisePropertyChanged("UseRemote"); }
        }
        #endregion

        #region Validation Properties
        /// <summary>
        /// Unlike RServiceName, this reports a missing name as false instead of throwing.
        /// </summary>
        protected bool HasName
        {
            get { return !string.IsNullOrWhiteSpace(ServiceName); }
        }

        public string RServiceName
        {
            get
            {
                if (string.IsNullOrWhiteSpace(ServiceName)) throw new MissingRequiredParameterException(PName);
                return ServiceName;
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Load AML data into a set of properties or fields for binding
        /// </summary>
        /// <param name="p">Document to load binding from</param>
        /// <param name="context">plugin context</param>
        public override void Load(AmlParam p, IContext context)
        {
            base.Load(p, context);
            // A non-blank REMOTEMACHINE is what selects remote mode; no separate mode key is read.
            string temp = p.GetString(PRemoteMachine);
            if (!string.IsNullOrWhiteSpace(temp))
            {
                UseRemote = true;
                UseLocal = false;
                RemoteMachine = temp;
                RemoteDomain = p.GetString(PRemoteDomain);
                // RemoteUsername is set after RemoteDomain, so a domain embedded in the username
                // replaces the stored REMOTEDOMAIN value.
                RemoteUsername = p.GetString(PRemoteUsername);
                string pass = p.GetString(PRemotePassword);
                // Only an encrypted password is accepted; otherwise RemotePassword keeps its
                // current value.
                if (context.IsEncrypted(pass))
                {
                    RemotePassword = context.Decrypt(pass);
                }
            }
            else
            {
                UseLocal = true;
            }
            ServiceName = p.GetString(PName);
        }

        /// <summary>
        /// Saves binding properties to the specified AML document
        /// </summary>
        /// <param name="p">Document to save to</param>
        /// <param name="context">plugin context</param>
        public override void Save(AmlParam p, IContext context)
        {
            base.Save(p, context);
            if (context != null)
            {
                // The service name is left out when the context's Info.Id is "install" or "list",
                // in any letter case, and also when there is no context at all.
                if (HasName && !(context.Info.Id.Equals("install", StringComparison.InvariantCultureIgnoreCase) || context.Info.Id.Equals("list", StringComparison.InvariantCultureIgnoreCase)))
                {
                    p.Set(PName, ServiceName);
                }
            }
            // Nothing remote is written in local mode, and Load reads the missing REMOTEMACHINE
            // back as UseLocal.
            if (UseRemote)
            {
                p.Set(PRemoteMachine, RemoteMachine);
                p.Set(PRemoteDomain, RemoteDomain);
                p.Set(PRemoteUsername, RemoteUsername);
                // The remote password is written encrypted, so only when there is a context to
                // encrypt it with.
                if (context != null)
                    p.Set(PRemotePassword, context.Encrypt(RemotePassword));
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// The constructor is protected because the class is abstract and only derived binders
        /// construct it.
        /// </summary>
        protected ServicesBinder()
        {
        }
        #endregion
    }
}
