/*
 * Holds the two settings of a registry key rename, the key and its new name, as properties that
 * raise a change notification on every set. Load reads both from an AML parameter set and Save
 * writes them back under the same two keys. RKey and RNewName are the checked getters: they throw
 * MissingRequiredParameterException, naming the missing AML key, when a value is null or empty.
 */
using System.Linq;
using System.Text;

namespace BelveNex.Plugins.SystemPlugin.Binders.Registry
{
    public class RenameKeyBinder : GenericBinder
    {
        #region AML document parameter IDs

        private const string PKey = "Key";
        /// <summary>
        /// The new name is stored under the AML key "ValueData", so the AML key and the property
        /// name differ, and RNewName reports "ValueData" rather than "NewName" when the value is
        /// missing.
        /// </summary>
        private const string PNewName = "ValueData";

        #endregion

        #region Properties

        private string _Key;

        public string Key
        {
            get { return _Key; }
            set 
            {
                _Key = value;
                // PKey is "Key", the same text as the property name, so listeners receive the
                // usual property name.
                RaisePropertyChanged(PKey);
            }
        }

        private string _NewName;

        public string NewName
        {
            get { return _NewName; }
            set
            {
                _NewName = value;
                RaisePropertyChanged("NewName");
            }
        }

        #endregion

        #region Validation Properties

        public string RKey
        {
            get
            {
                if (string.IsNullOrEmpty(Key)) throw new MissingRequiredParameterException(PKey);
                return Key;
            }
        }

        public string RNewName
        {
            get
            {
                if (string.IsNullOrEmpty(NewName)) throw new MissingRequiredParameterException(PNewName);
                return NewName;
            }
        }

        #endregion

        #region Constructors

        public RenameKeyBinder()
        {
            // Empty defaults keep both getters non-null before Load runs, but RKey and RNewName
            // still treat them as missing and throw.
            Key = string.Empty;
            NewName = string.Empty;
        }

        #endregion

        #region Overrides of GenericBinder

        /// <summary>
        /// Load AML data into a set of properties or fields for binding
        /// </summary>
        /// <param name="p">Document to load binding from</param>
        /// <param name="context">plugin context</param>
        public override void Load(AmlParam p, IContext context)
        {
            Key = p.GetString(PKey);
            NewName = p.GetString(PNewName);
        }

        /// <summary>
        /// Saves binding properties to the specified AML document
        /// </summary>
        /// <param name="p">Document to save to</param>
        /// <param name="context">plugin context</param>
        public override void Save(AmlParam p, IContext context)
        {
            p.Set(PKey, Key);
            p.Set(PNewName, NewName);
        }

        #endregion
    }
}
