/*
 * Holds a registry key path and value name, mapped to and from the "Key" and "value" entries of an
 * AmlParam. The key is required and the value name may be empty.
 */
using System.Text;

namespace BelveNex.Plugins.SystemPlugin.Binders.Registry
{
	public class DeleteValueBinder : GenericBinder
	{
		private const string 	PKey					   = "Key";
		private const string 	PValueName 					= "value";
		private string _ValueName;
		private string _Key;

		public DeleteValueBinder()
		{
			Key = string.Empty;
			ValueName = string.Empty;
		}

		public string ValueName
		{
			get { return _ValueName; }
			set { _ValueName = value; RaisePropertyChanged("ValueName"); }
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
		/// Unchecked, so an empty value name is passed on as is.
		/// </summary>
		public string RValueName				{ get { return ValueName; } }
		public override void Load(AmlParam p, IContext context)
		{
			Key					= p.GetString(PKey, null);
			ValueName			= p.GetString(PValueName, null);
		}

		public override void Save(AmlParam p, IContext context)
		{
			p.Set(PKey, Key);
			// An empty name is left out of the saved parameters, so no "value" entry is written.
			if (!string.IsNullOrEmpty(ValueName)) p.Set(PValueName, 	ValueName);
		}
	}
}
