/*
 * Adds the settings needed to install a service on top of the machine and service-name handling
 * inherited from ServicesBinder. These are the executable path, display name, account credentials,
 * interactive flag, error severity, service type and start mode. Load and Save call the base first
 * and then handle these keys. The account password is decrypted through the plugin context when
 * read and encrypted through it when written. RServicePath and RDisplayName are the checked
 * getters that throw MissingRequiredParameterException with the AML key name when the value is
 * blank.
 */
using System;
using System.Linq;
using System.Text;
using BelveNex.Plugins.SystemPlugin.Actions;

namespace BelveNex.Plugins.SystemPlugin.Binders.Services
{
    public class InstallBinder : ServicesBinder
    {
        #region AML document parameter Ids
        public const string PIsInteractive = "INTERACTIVE";
        /// <summary>
        /// Property names differ from these keys; for example, ServicePath is stored under
        /// EXECUTABLE and ErrorSeverity under ERROR.
        /// </summary>
        public const string PExecutable = "EXECUTABLE";
        public const string PDisplayName = "DISPLAYNAME";
        public const string PUsername = "USERNAME";
        public const string PPassword = "PASSWORD";
        public const string PSeverity = "ERROR";
        public const string PType = "SERVICETYPE";
        public const string PRunMode = "RUNTYPE";
        #endregion

        #region Default Values
        /// <summary>
        /// Load passes these same three values as literal fallbacks, so changing a default here
        /// also needs the matching change in Load.
        /// </summary>
        public const ServiceErrorSeverity DErrorSeverity = ServiceErrorSeverity.Normal;
        public const ServiceType DType = ServiceType.RunsInOwnProcess;
        public const ServiceRunType DRunType = ServiceRunType.Automatic;
        #endregion

        #region Properties
        private string _ServicePath;

        public string ServicePath
        {
            get { return _ServicePath; }
            set { _ServicePath = value; RaisePropertyChanged("ServicePath"); }
        }


        private string _DisplayName;

        public string DisplayName
        {
            get { return _DisplayName; }
            set { _DisplayName = value; RaisePropertyChanged("DisplayName"); }
        }
 

        private string _ServiceUsername;

        public string ServiceUsername
        {
            get { return _ServiceUsername; }
            set { _ServiceUsername = value; RaisePropertyChanged("ServiceUsername"); }
        }

        private string _ServicePassword;

        public string ServicePassword
        {
            get { return _ServicePassword; }
            set { _ServicePassword = value; RaisePropertyChanged("ServicePassword"); }
        }

        private bool _IsInteractive;

        public bool IsInteractive
        {
            get { return _IsInteractive; }
            set { _IsInteractive = value; RaisePropertyChanged("IsInteractive"); }
        }

        private ServiceErrorSeverity _ErrorSeverity;

        public ServiceErrorSeverity ErrorSeverity
        {
            get { return _ErrorSeverity; }
            set { _ErrorSeverity = value; RaisePropertyChanged("ErrorSeverity"); }
        }

        private ServiceType _Type;

        public ServiceType Type
        {
            get { return _Type; }
            set { _Type = value; RaisePropertyChanged("Type"); }
        }

        private ServiceRunType _RunType;

        public ServiceRunType RunType
        {
            get { return _RunType; }
            set { _RunType = value; RaisePropertyChanged("RunType"); }
        }
        #endregion

        #region Validation Properties
        public string RServicePath
        {
            get
            {
                // IsNullOrWhiteSpace also rejects whitespace-only text, which is stricter than the
                // IsNullOrEmpty checks in the registry binders.
                if (string.IsNullOrWhiteSpace(ServicePath)) throw new MissingRequiredParameterException(PExecutable);
                return ServicePath;
            }
        }

        public string RDisplayName
        {
            get
            {
                if (string.IsNullOrWhiteSpace(DisplayName)) throw new MissingRequiredParameterException(PDisplayName);
                return DisplayName;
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
            ServicePath = p.GetString(PExecutable);
            DisplayName = p.GetString(PDisplayName);
            ServiceUsername = p.GetString(PUsername);
            string pass = p.GetString(PPassword);
            // The password is taken only when the context reports it as encrypted; otherwise
            // ServicePassword keeps its current value and the stored text is not used.
            if (context.IsEncrypted(pass))
            {
                ServicePassword = context.Decrypt(pass);
            }
            IsInteractive = p.GetBoolean(PIsInteractive);
            // The fallback values here equal DErrorSeverity, DType and DRunType.
            ErrorSeverity = p.GetEnum<ServiceErrorSeverity>(PSeverity, ServiceErrorSeverity.Normal, false);
            Type = p.GetEnum<ServiceType>(PType, ServiceType.RunsInOwnProcess, false);
            RunType = p.GetEnum<ServiceRunType>(PRunMode, ServiceRunType.Automatic, false);
        }

        /// <summary>
        /// Saves binding properties to the specified AML document
        /// </summary>
        /// <param name="p">Document to save to</param>
        /// <param name="context">plugin context</param>
        public override void Save(AmlParam p, IContext context)
        {
            base.Save(p, context);
            p.Set(PExecutable, ServicePath);
            p.Set(PDisplayName, DisplayName);
            // A blank username or password is left out of the document instead of being written
            // empty.
            if (!string.IsNullOrWhiteSpace(ServiceUsername))
            {
                p.Set(PUsername, ServiceUsername);
            }
            if (!string.IsNullOrWhiteSpace(ServicePassword))
            {
                // Only the encrypted form is written, which is the form Load accepts.
                p.Set(PPassword, context.Encrypt(ServicePassword));
            }
            // IsInteractive is always written, as false when it is not set.
            p.Set(PIsInteractive, IsInteractive);
            p.Set(PSeverity, ErrorSeverity, false);
            p.Set(PType, Type, false);
            p.Set(PRunMode, RunType, false);
        }
        #endregion
    }
}
