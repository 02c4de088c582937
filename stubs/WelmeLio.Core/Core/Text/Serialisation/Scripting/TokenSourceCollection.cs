// Replacement for the framework's token sources of a page processor (WelmeLio.Core.Text.Serialisation.Scripting); called members only.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using WelmeLio.Core.Text.Serialisation.Scripting.Interfaces;

namespace WelmeLio.Core.Text.Serialisation.Scripting
{
    /// <summary>
    /// The sources a page's tokens are read from: resolvers, asked in the order added, and named
    /// objects whose public properties are tokens "Name.Property" (names ignore case).
    /// </summary>
    public class TokenSourceCollection
    {
        private readonly List<ITokenResolver> _resolvers = new List<ITokenResolver>();
        private readonly Dictionary<String, Object> _named = new Dictionary<String, Object>(StringComparer.OrdinalIgnoreCase);

        public void Add(ITokenResolver resolver)
        {
            _resolvers.Add(resolver);
        }

        public void Add(String name, Object source)
        {
            _named[name] = source;
        }

        public Object ResolveTokenValue(String strName)
        {
            String name = strName ?? String.Empty;
            Int32 dot = name.IndexOf('.');
            if (dot > 0 && _named.TryGetValue(name.Substring(0, dot), out Object source))
            {
                PropertyInfo property = source.GetType().GetProperty(name.Substring(dot + 1), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                return property?.GetValue(source);
            }
            return _resolvers.Select(resolver => resolver.ResolveTokenValue(name)).FirstOrDefault(value => value != null);
        }
    }
}
