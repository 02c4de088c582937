// Replacement for the framework's open-tag stack (WelmeLio.Core.WEB.Markup.ML.Elements); called members only.
using System.Collections.Generic;

namespace WelmeLio.Core.WEB.Markup.ML.Elements
{
    /// <summary>
    /// The tags open at the current point; Path joins their names with '/', e.g. "html/body/p".
    /// </summary>
    public class TagStack
    {
        private readonly List<string> _names = new List<string>();

        public int Count => _names.Count;

        public string Path => string.Join("/", _names);

        internal void Push(string name) => _names.Add(name);

        internal void Pop() => _names.RemoveAt(_names.Count - 1);

        internal void Clear() => _names.Clear();
    }
}
