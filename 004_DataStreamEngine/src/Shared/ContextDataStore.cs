/*
 * Keeps named objects for each processor and creates a value on first request when a factory is
 * given. GetValue finds or adds the processor's inner dictionary, looks up the name, and calls
 * funcCreate only if no usable value was found.
 */
using System;
using System.Collections.Generic;

namespace DataStream.Engine.Shared
{
    public class ContextDataStore
    {
        private readonly Dictionary<object, Dictionary<string, object>> _dictStore = new();

        //-----------------------------------------------------------------------
        public TValue GetValue<TProc, TValue>(TProc processor, string valueName) 
            where TValue : class
        {
            return GetValue<TProc, TValue>(processor, valueName, null);
        }

        //-----------------------------------------------------------------------
        public TValue GetValue<TProc, TValue>(TProc processor, string valueName, Func<TValue> funcCreate)
            where TValue : class
        {
            TValue result = null;
            // An inner dictionary is added even on a plain lookup, so reading from an unknown
            // processor registers it.
            if (!_dictStore.TryGetValue(processor, out var processorDict))
            {
                processorDict = new();
                _dictStore.Add(processor, processorDict);
            }

            object? value = null;

            if (processorDict.TryGetValue(valueName, out value))
            {
                // A stored value of another type reads as null; when a factory is given, that
                // value is replaced by a new one.
                result = value as TValue;
            }

            if (result is null && funcCreate != null)
            {
                result = funcCreate();
                processorDict[valueName] = result;
            }
            return result;
        }
    }
}
