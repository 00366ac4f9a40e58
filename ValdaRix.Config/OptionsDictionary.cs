using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace ValdaRix.Config
{
    /// <summary>
    /// Options by full name: a registry key with its hive, one backslash, the value name (as built
    /// by the classes in ValdaRix.Config.Definitions.OptionNames). A value set through the indexer
    /// is kept until SaveSingleOption writes it to the registry; the getters read the registry and
    /// throw when the option is missing or holds another type.
    /// </summary>
    public class OptionsDictionary
    {
        private static readonly OptionsDictionary _singleton = new OptionsDictionary();
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public static OptionsDictionary GetSingleton()
        {
            return _singleton;
        }

        public object this[string fullOptionName]
        {
            set { lock (_values) _values[fullOptionName] = value; }
        }

        public string GetString(string fullOptionName) { return Read<string>(fullOptionName); }
        /// <summary>Booleans are stored as the strings "TRUE" and "FALSE".</summary>
        public bool GetBool(string fullOptionName) { return bool.Parse(Read<string>(fullOptionName)); }
        public int GetInt32(string fullOptionName) { return Read<int>(fullOptionName); }
        public string[] GetStringArray(string fullOptionName) { return Read<string[]>(fullOptionName); }
        public byte[] GetByteArray(string fullOptionName) { return Read<byte[]>(fullOptionName); }

        /// <summary>
        /// Writes the value last set for optionName under the key fullRegKey, named by the last
        /// part of optionName. Strings, Int32, string arrays and byte arrays keep their registry kind.
        /// </summary>
        public void SaveSingleOption(string fullRegKey, string optionName)
        {
            object value;
            lock (_values)
            {
                if (!_values.TryGetValue(optionName, out value))
                    throw new KeyNotFoundException($"No value has been set for option {optionName}");
            }
            Registry.SetValue(fullRegKey, optionName.Substring(optionName.LastIndexOf('\\') + 1), value);
        }

        private static T Read<T>(string fullOptionName)
        {
            int cut = fullOptionName.LastIndexOf('\\');
            object value = cut < 0 ? null : Registry.GetValue(fullOptionName.Substring(0, cut), fullOptionName.Substring(cut + 1), null);
            if (value == null)
                throw new KeyNotFoundException($"Option {fullOptionName} is not in the registry");
            if (!(value is T))
                throw new InvalidCastException($"Option {fullOptionName} holds a {value.GetType().Name}, not a {typeof(T).Name}");
            return (T)value;
        }
    }
}
