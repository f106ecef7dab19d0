/*
 * Holds a registry key path, value name and result variable name, mapped to the "Key", "value" and
 * "RESULTVARIABLE" entries of an AmlParam. The key is required, while the value name may be empty.
 */
using System.Text;

namespace BelveNex.Plugins.SystemPlugin.Binders.Registry
{
	public class ReadValueBinder : GenericBinder
	{
		private const string 	PKey					   = "Key";
		private const string 	PValueName 					= "value";
		/// <summary>
		/// Unlike the GetValue and LoopValues binders, the result name uses RESULTVARIABLE here.
		/// </summary>
		private const string 	PResultVar 				 	= "RESULTVARIABLE";

		private string _ValueName;

		private string _ResultVar;

		private string _Key;

		public ReadValueBinder()
		{
			Key = string.Empty;
			ValueName = string.Empty;
			ResultVar = string.Empty;
		}

		public string ValueName
		{
			get { return _ValueName; }
			set { _ValueName = value; RaisePropertyChanged("ValueName"); }
		}

		public string ResultVar
		{
			get { return _ResultVar; }
			set { _ResultVar = value; RaisePropertyChanged("ResultVar"); }
		}

		public string Key
		{
			get { return _Key; }
			set { _Key = value; RaisePropertyChanged(PKey); }
		}
		/// <summary>
		/// Null or empty throws with "Key". Whitespace passes.
		/// </summary>
		public string RKey { get { if (string.IsNullOrEmpty(Key)) throw new MissingRequiredParameterException(PKey); return Key; } }
		/// <summary>
		/// Unchecked, so an empty value name is allowed.
		/// </summary>
		public string RValueName				{ get { return ValueName; } }
		public override void Load(AmlParam p, IContext context)
		{
			Key					= p.GetString(PKey, null);
			ValueName			= p.GetString(PValueName, null);
			// Read with the one-argument GetString, unlike the two keys above, which pass null.
			ResultVar			= p.GetString(PResultVar);
		}

		public override void Save(AmlParam p, IContext context)
		{
			p.Set(PKey, Key);
			// An empty value name is left out of the saved parameters.
			if (!string.IsNullOrEmpty(ValueName)) p.Set(PValueName, 	ValueName);
			// The result name is always written, even when it is empty.
			p.Set(PResultVar, 		ResultVar, 					false);
		}
	}
}
