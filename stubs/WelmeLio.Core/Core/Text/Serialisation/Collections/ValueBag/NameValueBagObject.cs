// Replacement for the framework's name/value bag (WelmeLio.Core.Text); called members only.
using System;
using System.Collections.Generic;

namespace WelmeLio.Core.Text.Serialisation.Collections.ValueBag
{
    /// <summary>
    /// Named values handed from a source to its targets (e.g. "Include-Header", "Text-Encoding").
    /// </summary>
    public class NameValueBagObject
    {
        private readonly Dictionary<String, Object> _values = new Dictionary<String, Object>(StringComparer.OrdinalIgnoreCase);

        public Object this[String name]
        {
            get { return _values.TryGetValue(name, out Object value) ? value : null; }
            set { _values[name] = value; }
        }

        /// <summary>The value under name when it is a T, else defaultValue.</summary>
        public T GetValue<T>(String name, T defaultValue = default)
        {
            return _values.TryGetValue(name, out Object value) && value is T typed ? typed : defaultValue;
        }

        public void SetValue(String name, Object value)
        {
            _values[name] = value;
        }

        /// <summary>Removes every value.</summary>
        public void Clear()
        {
            _values.Clear();
        }
    }
}
