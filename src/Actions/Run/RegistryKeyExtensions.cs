using Microsoft.Win32;

namespace BelveNex.Plugins.SystemPlugin.Actions.Run
{
    public static class RegistryKeyExtensions
    {
        /// <summary>
        /// The default (unnamed) value of a subkey, or null when the subkey or its value is missing.
        /// </summary>
        public static object GetDefaultValue(this RegistryKey key, string subKey)
        {
            using (RegistryKey sub = key.OpenSubKey(subKey))
            {
                return sub == null ? null : sub.GetValue(string.Empty);
            }
        }
    }
}
