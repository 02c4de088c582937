// Replacement for the framework's settings store (WelmeLio.Core); called members only.
using System.Collections;
using System.Collections.Generic;

namespace WelmeLio.Core.Architecture.Settings
{
    /// <summary>The named groups of settings directly below a setting, by name.</summary>
    public class SettingChildren : IEnumerable<KeyValuePair<string, Setting>>
    {
        private readonly Setting _owner;

        internal SettingChildren(Setting owner)
        {
            _owner = owner;
        }

        /// <summary>Removes every setting below the name; true when there were any.</summary>
        public bool Remove(string name)
        {
            return _owner.RemoveBelow(name);
        }

        public IEnumerator<KeyValuePair<string, Setting>> GetEnumerator()
        {
            foreach (string name in _owner.ChildNames())
            {
                yield return new KeyValuePair<string, Setting>(name, _owner.AddPath(name));
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
