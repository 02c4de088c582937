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
    /// stores a value and tells whether it changed. AddPath gives the settings below a path (they
    /// share the store). Save writes the file (when a file is set).
    /// </summary>
    public class Setting
    {
        private sealed class Store
        {
            public readonly object Lock = new object();
            public string FileName;
            public readonly Dictionary<string, JsonElement> Values = new Dictionary<string, JsonElement>(StringComparer.OrdinalIgnoreCase);
        }

        private readonly Store _store;
        private readonly string _prefix;

        /// <summary>A store kept in memory only.</summary>
        public Setting()
        {
            _store = new Store();
            _prefix = string.Empty;
        }

        /// <summary>A store read from, and saved to, the JSON file (which need not exist yet).</summary>
        public Setting(string fileName)
            : this()
        {
            _store.FileName = fileName;
            try
            {
                if (File.Exists(fileName))
                {
                    var values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(fileName));
                    foreach (var pair in values ?? new Dictionary<string, JsonElement>())
                    {
                        _store.Values[pair.Key] = pair.Value;
                    }
                }
            }
            catch (Exception)
            {
                // A damaged file is read as empty: every value takes its default.
            }
        }

        private Setting(Store store, string prefix)
        {
            _store = store;
            _prefix = prefix;
        }

        /// <summary>The settings below the path ("Position", "Application\Network"), in the same store.</summary>
        public Setting AddPath(string path)
        {
            var clean = (path ?? string.Empty).Replace('\\', '/').Trim('/');
            return clean.Length == 0 ? this : new Setting(_store, _prefix + clean + "/");
        }

        /// <summary>The settings at the path, or null when nothing is stored at or below it.</summary>
        public Setting GotoPath(string path)
        {
            var below = AddPath(path);
            lock (_store.Lock)
            {
                foreach (var key in _store.Values.Keys)
                {
                    if (key.StartsWith(below._prefix, StringComparison.OrdinalIgnoreCase) || string.Equals(key + "/", below._prefix, StringComparison.OrdinalIgnoreCase))
                    {
                        return below;
                    }
                }
            }
            return null;
        }

        /// <summary>True when the path this setting stands for holds a value that is not empty.</summary>
        public bool HasValue()
        {
            return !string.IsNullOrEmpty(Value);
        }

        /// <summary>The value held at the path this setting stands for, as text (null when none).</summary>
        public string Value
        {
            get
            {
                lock (_store.Lock)
                {
                    if (_prefix.Length == 0 || !_store.Values.TryGetValue(_prefix.TrimEnd('/'), out JsonElement element))
                    {
                        return null;
                    }
                    return element.ValueKind == JsonValueKind.String ? element.GetString() : element.ValueKind == JsonValueKind.Null ? null : element.GetRawText();
                }
            }
        }

        /// <summary>The named settings directly below this one (values and groups).</summary>
        public SettingChildren Children => new SettingChildren(this);

        internal IEnumerable<string> ChildNames()
        {
            var names = new List<string>();
            lock (_store.Lock)
            {
                foreach (var key in _store.Values.Keys)
                {
                    if (!key.StartsWith(_prefix, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    var rest = key.Substring(_prefix.Length);
                    var slash = rest.IndexOf('/');
                    var child = slash < 0 ? rest : rest.Substring(0, slash);
                    if (child.Length > 0 && !names.Exists(name => string.Equals(name, child, StringComparison.OrdinalIgnoreCase)))
                    {
                        names.Add(child);
                    }
                }
            }
            return names;
        }

        internal bool RemoveBelow(string name)
        {
            var below = AddPath(name)._prefix;
            lock (_store.Lock)
            {
                var keys = new List<string>();
                foreach (var key in _store.Values.Keys)
                {
                    if (key.StartsWith(below, StringComparison.OrdinalIgnoreCase) || string.Equals(key + "/", below, StringComparison.OrdinalIgnoreCase))
                    {
                        keys.Add(key);
                    }
                }
                keys.ForEach(key => _store.Values.Remove(key));
                return keys.Count > 0;
            }
        }

        /// <summary>Stores a value (as SetValue does).</summary>
        public object this[string path]
        {
            set => SetValue(path, value);
        }

        public T GetValue<T>(string path, T defaultValue = default)
        {
            lock (_store.Lock)
            {
                if (!_store.Values.TryGetValue(Key(path), out JsonElement element))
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
            var element = value == null ? JsonSerializer.SerializeToElement<object>(null) : JsonSerializer.SerializeToElement(value, value.GetType());
            lock (_store.Lock)
            {
                var key = Key(path);
                if (_store.Values.TryGetValue(key, out JsonElement old) && old.GetRawText() == element.GetRawText())
                {
                    return false;
                }
                _store.Values[key] = element;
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
            if (string.IsNullOrEmpty(_store.FileName))
            {
                return;
            }

            string text;
            lock (_store.Lock)
            {
                text = JsonSerializer.Serialize(_store.Values, new JsonSerializerOptions { WriteIndented = true });
            }
            var directory = Path.GetDirectoryName(_store.FileName);
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }
            File.WriteAllText(_store.FileName, text);
        }

        private string Key(string path)
        {
            return _prefix + (path ?? string.Empty).Replace('\\', '/');
        }
    }
}
