/*
 * Resolves dotted template tokens. The first part names a registered source object, and each later
 * part is read as a public instance property by reflection. AddSource registers or replaces a
 * source, and ListTokenNames offers each source's properties one level deep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using WelmeLio.Core.Text.Serialisation.Scripting.Interfaces;

namespace DataApp.Shared.Engine.Scripting.Token
{
    /// <summary>
    /// Resolves tokens "Source.Property" from named source objects (e.g. "Column.Name"); a token
    /// of a source name alone gives the source itself. Names ignore case.
    /// </summary>
    public class TokenResolverSources : ITokenResolver
    {
        /// <summary>
        /// Keys ignore case, so adding "column" after "Column" replaces it.
        /// </summary>
        private readonly Dictionary<String, Object> _sources = new Dictionary<String, Object>(StringComparer.OrdinalIgnoreCase);

        public void AddSource(String name, Object source)
        {
            _sources[name] = source;
        }

        public Object GetSource(String name)
        {
            return _sources.TryGetValue(name, out Object source) ? source : null;
        }

        public Object ResolveTokenValue(String strName)
        {
            // Example: "Column.Name" finds the source Column, then reads its Name property. An
            // unknown source, a missing property or a null along the way gives null.
            String[] parts = (strName ?? String.Empty).Split('.');
            if (!_sources.TryGetValue(parts[0], out Object value))
            {
                return null;
            }
            for (Int32 i = 1; i < parts.Length && value != null; i++)
            {
                // Property names match ignoring case, as source names do.
                PropertyInfo property = value.GetType().GetProperty(parts[i], BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                value = property?.GetValue(value);
            }
            return value;
        }

        public IEnumerable<String> ListTokenNames(Predicate<String> predicateFilter)
        {
            foreach (KeyValuePair<String, Object> source in _sources)
            {
                // Only direct properties are listed, never a source name alone or deeper paths,
                // though ResolveTokenValue accepts both.
                foreach (PropertyInfo property in source.Value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    String name = source.Key + "." + property.Name;
                    if (predicateFilter == null || predicateFilter(name))
                    {
                        yield return name;
                    }
                }
            }
        }
    }
}
