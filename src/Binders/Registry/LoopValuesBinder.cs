/*
 * Holds a registry key path and a result name, mapped to the "Key" and "RESULTDATASET" entries of
 * an AmlParam, with RKey requiring a non-empty key.
 */
using System.Text;

namespace BelveNex.Plugins.SystemPlugin.Binders.Registry
{
	public class LoopValuesBinder : GenericBinder
	{
		
		private const string PKey               = "Key";
		/// <summary>
		/// ResultVar is stored under the RESULTDATASET key.
		/// </summary>
		private const string PResultVar         = "RESULTDATASET";

		private string _ResultVar;

		private string _Key;

		public LoopValuesBinder()
		{
			Key = string.Empty;
			ResultVar = string.Empty;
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
		public override void Load(AmlParam p, IContext context)
		{
			Key					= p.GetString(PKey, null);
			ResultVar			= p.GetString(PResultVar);
		}

		public override void Save(AmlParam p, IContext context)
		{
			p.Set(PKey, Key);
			// The result name is written every time, even when it is empty.
			p.Set(PResultVar, ResultVar, false);
		}

	}
}
