/*
 * Holds a registry key path, value name, value data and RegistryValueKindMethod, mapped to and
 * from the "Key", "value", "valuedata" and "TYPE" entries of an AmlParam. The R-prefixed
 * properties hand out the values: the key and the data must be non-empty, while the value name may
 * be empty.
 */
using System.Text;
using BelveNex.Plugins.SystemPlugin.Actions;
using Microsoft.Win32;

namespace BelveNex.Plugins.SystemPlugin.Binders.Registry
{
	public class CreateValueBinder : GenericBinder
	{
		private const string 	PKey					   = "Key";
		private const string 	PValueName 					= "value";
		private const string 	PValueData 					= "valuedata";
      private const string PRegistryValueKindMethod = "TYPE";

      public const RegistryValueKindMethod DefaultRegistryValueKindMethod = RegistryValueKindMethod.StringValue;

		private string _ValueName;

		private string _ValueData;

		private string _Key;

      private RegistryValueKindMethod _RegistryValueKindMethod;

		public CreateValueBinder()
		{
         // Defaults apply until Load runs. The kind starts as StringValue and the strings start
         // empty.
         RegistryValueKindMethod = DefaultRegistryValueKindMethod;
			Key = string.Empty;
			ValueData = string.Empty;
			ValueName = string.Empty;
		}

		public string ValueName
		{
			get { return _ValueName; }
			set { _ValueName = value; RaisePropertyChanged("ValueName"); }
		}

		public string ValueData
		{
			get { return _ValueData; }
			set { _ValueData = value; RaisePropertyChanged("ValueData"); }
		}

		public string Key
		{
			get { return _Key; }
			// PKey is "Key", which equals the property name, so the notification names the
			// property.
			set { _Key = value; RaisePropertyChanged(PKey); }
		}

      public RegistryValueKindMethod RegistryValueKindMethod
      {
         get { return _RegistryValueKindMethod; }
         set { _RegistryValueKindMethod = value; RaisePropertyChanged("RegistryValueKindMethod"); }
      }

		/// <summary>
		/// Null or empty throws with "Key". Whitespace passes.
		/// </summary>
		public string RKey { get { if (string.IsNullOrEmpty(Key)) throw new MissingRequiredParameterException(PKey); return Key; } }
		/// <summary>
		/// No check here, so an empty value name is passed through.
		/// </summary>
		public string RValueName				{ get { return ValueName; } }
		/// <summary>
		/// Null or empty data throws with "valuedata".
		/// </summary>
		public string RValueData				{ get { if (string.IsNullOrEmpty(ValueData)) throw new MissingRequiredParameterException(PValueData); return ValueData; } }
		public override void Load(AmlParam p, IContext context)
		{
			Key					= p.GetString(PKey, null);
			ValueName			= p.GetString(PValueName, null);
			ValueData			= p.GetString(PValueData, null);
         // Load replaces the constructor's StringValue with whatever GetEnum returns for TYPE.
         RegistryValueKindMethod = p.GetEnum<RegistryValueKindMethod>(PRegistryValueKindMethod, false);
		}

		public override void Save(AmlParam p, IContext context)
		{
			p.Set(PKey, Key);
			// An empty value name is left out, so it reloads as whatever GetString returns for a
			// missing "value".
			if (!string.IsNullOrEmpty(ValueName)) p.Set(PValueName, 	ValueName);
			p.Set( PValueData, ValueData);
         p.Set( PRegistryValueKindMethod, RegistryValueKindMethod, false);
		}
	}
}
