using Microsoft.Win32;

namespace N1_Updater
{
    /// <summary>
    /// Reads and writes the values of one registry key, SubKey under BaseRegistryKey.
    /// </summary>
    public class ModifyRegistry
    {
        public RegistryKey BaseRegistryKey { get; set; }
        public string SubKey { get; set; }

        /// <summary>
        /// The value as text, or null when the key or the value is missing.
        /// </summary>
        public string Read(string name)
        {
            using (RegistryKey key = BaseRegistryKey.OpenSubKey(SubKey))
            {
                return key?.GetValue(name)?.ToString();
            }
        }

        /// <summary>
        /// Stores the value, creating the key when it does not exist yet.
        /// </summary>
        public void Write(string name, object value)
        {
            using (RegistryKey key = BaseRegistryKey.CreateSubKey(SubKey))
            {
                key.SetValue(name, value);
            }
        }
    }
}
