/*
 * Caches named objects for each owner key and creates a missing one on request when a factory is
 * supplied, storing it for later calls.
 */
using System;
using System.Collections.Generic;

namespace DataEdit.Engine.Shared
{
    public class MetaDataStore
    {
        private readonly Dictionary<object, Dictionary<string, object>> _dictStore
            = new Dictionary<object, Dictionary<string, object>>();

        public TValue? GetValue<TProc, TValue>(TProc processor, string valueName) where TValue : class
        {
            // Without a factory, a missing value returns null and nothing is stored.
            return GetValue<TProc, TValue>(processor, valueName, null);
        }

        public TValue? GetValue<TProc, TValue>(TProc processor, string valueName, Func<TValue>? funcCreate) where TValue : class
        {
            TValue? value = default;

            // An owner's inner dictionary is created on its first lookup, even if nothing is
            // stored afterwards.
            if (!_dictStore.TryGetValue(processor, out Dictionary<string, object>? dictColumns))
            {
                dictColumns = new Dictionary<string, object>();
                _dictStore.Add(processor, dictColumns);
            }

            object? objTableValue = null;
            if (dictColumns.TryGetValue(valueName, out objTableValue))
            {
                // A stored value of another type reads as null; if a factory is given, it is then
                // replaced under the same name.
                value = objTableValue as TValue;
            }

            if (value == null && funcCreate != null)
            {
                value = funcCreate();
                dictColumns[valueName] = value;
            }

            return value;
        }
    }
}
