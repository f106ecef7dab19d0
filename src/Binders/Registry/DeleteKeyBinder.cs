/*
 * Holds one registry key path, read from and written to the "Key" entry of an AmlParam, with RKey
 * rejecting a missing path.
 */
using System.Text;

namespace BelveNex.Plugins.SystemPlugin.Binders.Registry
{
	public class DeleteKeyBinder : GenericBinder
	{
		private const string	PKey					   = "Key";
		private string _Key;
		public DeleteKeyBinder()
		{
			// Starts empty, so RKey throws until a key is set or loaded.
			Key = string.Empty;
		}

		public string Key
		{
			get { return _Key; }
			set { _Key = value; RaisePropertyChanged(PKey); }
		}
		/// <summary>
		/// Null or empty throws with "Key". Whitespace-only passes.
		/// </summary>
		public string RKey { get { if (string.IsNullOrEmpty(Key)) throw new MissingRequiredParameterException(PKey); return Key; } }
		public override void Load(AmlParam p, IContext context)
		{
			Key					= p.GetString(PKey, null);
		}

		public override void Save(AmlParam p, IContext context)
		{
			p.Set(PKey, Key);
		}
	}
}
