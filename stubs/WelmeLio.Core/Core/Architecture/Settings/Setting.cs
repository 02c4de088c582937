// Replacement for the framework's settings store (WelmeLio.Core); called members only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace WelmeLio.Core.Architecture.Settings
{
    /// <summary>
    /// Named values kept by path ("Appearance/ColorMode"), stored as JSON in one file. GetValue
    /// gives the default for a path that is missing or holds a value of another type; SetValue
    /// stores a value and tells whether it changed. Save writes the file (when a file is set).
    /// </summary>
    public class Setting
    {
        private readonly object _lock = new object();
        private readonly string _fileName;
        private readonly Dictionary<string, JsonElement> _values = new Dictionary<string, JsonElement>(StringComparer.OrdinalIgnoreCase);

        /// <summary>A store kept in memory only.</summary>
        public Setting()
        {
        }

        /// <summary>A store read from, and saved to, the JSON file (which need not exist yet).</summary>
        public Setting(string fileName)
        {
            _fileName = fileName;
            try
            {
                if (File.Exists(fileName))
                {
                    var values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(fileName));
                    foreach (var pair in values ?? new Dictionary<string, JsonElement>())
                    {
                        _values[pair.Key] = pair.Value;
                    }
                }
            }
            catch (Exception)
            {
                // A damaged file is read as empty: every value takes its default.
            }
        }

        public T GetValue<T>(string path, T defaultValue)
        {
            lock (_lock)
            {
                if (!_values.TryGetValue(path, out JsonElement element))
                {
                    return defaultValue;
                }
                try
                {
                    return element.Deserialize<T>();
                }
                catch (Exception)
                {
                    return defaultValue;
                }
            }
        }

        /// <summary>Stores the value; true when it differs from the value held before.</summary>
        public bool SetValue<T>(string path, T value)
        {
            var element = JsonSerializer.SerializeToElement(value);
            lock (_lock)
            {
                if (_values.TryGetValue(path, out JsonElement old) && old.GetRawText() == element.GetRawText())
                {
                    return false;
                }
                _values[path] = element;
                return true;
            }
        }

        /// <summary>Stores the value and runs changed when it differs from the value held before.</summary>
        public void SetValue<T>(string path, T value, Action changed)
        {
            if (SetValue(path, value))
            {
                changed?.Invoke();
            }
        }

        /// <summary>Writes the values to the store's file.</summary>
        public void Save()
        {
            if (string.IsNullOrEmpty(_fileName))
            {
                return;
            }

            string text;
            lock (_lock)
            {
                text = JsonSerializer.Serialize(_values, new JsonSerializerOptions { WriteIndented = true });
            }
            var directory = Path.GetDirectoryName(_fileName);
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }
            File.WriteAllText(_fileName, text);
        }
    }
}
