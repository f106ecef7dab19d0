/*
 * Holds the settings of a registry value rename: the key that owns the value, the value's current
 * name and its new name. Each is a property that raises a change notification on every set. Load
 * fills the three properties from an AML parameter set and Save writes them back under the same
 * keys, in the same order. The R-prefixed getters are the checked form: they throw
 * MissingRequiredParameterException, naming the AML key, when a value is null or empty.
 */
using System.Linq;
using System.Text;

namespace BelveNex.Plugins.SystemPlugin.Binders.Registry
{
    public class RenameValueBinder : GenericBinder
    {
        #region AML document parameter Ids

        private const string PKey = "Key";
        /// <summary>
        /// These keys are lowercase, unlike the "ValueData" key of RenameKeyBinder; keep the exact
        /// text, since Load and Save both look values up by it.
        /// </summary>
        private const string PValueName = "value";
        private const string PNewName = "valuedata";

        #endregion

        #region Properties

        private string _ValueName;

        public string ValueName
        {
            get { return _ValueName; }
            // These setters raise PropertyChanged on every assignment, even when the new value
            // equals the old one.
            set { _ValueName = value; RaisePropertyChanged("ValueName"); }
        }

        private string _NewName;

        public string NewName
        {
            get { return _NewName; }
            set { _NewName = value; RaisePropertyChanged("NewName"); }
        }

        private string _Key;

        public string Key
        {
            get { return _Key; }
            set { _Key = value; RaisePropertyChanged(PKey); }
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

        public string RValueName
        {
            get
            {
                // The exception names the AML key "value", not the property name ValueName.
                if (string.IsNullOrEmpty(ValueName)) throw new MissingRequiredParameterException(PValueName);
                return ValueName;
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

        public RenameValueBinder()
        {
            // Empty defaults give non-null strings before Load, but every R getter still throws on
            // them.
            Key = string.Empty;
            NewName = string.Empty;
            ValueName = string.Empty;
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
            ValueName = p.GetString(PValueName);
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
            p.Set(PValueName, ValueName);
            p.Set(PNewName, NewName);
        }

        #endregion
    }
}
