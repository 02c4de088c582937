// Replacement for the framework's type-to-value map (WelmeLio.Core.MVVM.Mapper); called members only.
using System;
using System.Collections.Generic;

namespace WelmeLio.Core.MVVM.Mapper
{
    /// <summary>Maps a type to a value; Resolve looks up the runtime type of an object (then its base types).</summary>
    public class TypeToValueMapper<TValue>
    {
        private readonly Dictionary<Type, TValue> _map = new Dictionary<Type, TValue>();

        public void Add<TKey>(TValue value)
        {
            _map[typeof(TKey)] = value;
        }

        public TValue Resolve(object key, TValue defaultValue = default)
        {
            for (Type type = key?.GetType(); type != null; type = type.BaseType)
            {
                if (_map.TryGetValue(type, out TValue value))
                {
                    return value;
                }
            }
            return defaultValue;
        }
    }
}
