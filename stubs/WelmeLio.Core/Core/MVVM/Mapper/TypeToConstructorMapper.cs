// Replacement for the framework's type-to-constructor map (WelmeLio.Core.MVVM.Mapper); called members only.
using System;
using System.Collections.Generic;

namespace WelmeLio.Core.MVVM.Mapper
{
    /// <summary>
    /// Maps a key type to the type to create for it: Create looks up the runtime type of the key
    /// object (then its base types) and constructs the registered type with the arguments.
    /// </summary>
    public class TypeToConstructorMapper
    {
        private readonly Dictionary<Type, Type> _map = new Dictionary<Type, Type>();

        public void Register<TKey, TValue>()
        {
            _map[typeof(TKey)] = typeof(TValue);
        }

        /// <summary>Null when the key is null or its type has no registration.</summary>
        public object Create(object key, params object[] args)
        {
            if (key == null)
            {
                return null;
            }
            for (Type type = key.GetType(); type != null; type = type.BaseType)
            {
                if (_map.TryGetValue(type, out Type typeCreate))
                {
                    return Activator.CreateInstance(typeCreate, args);
                }
            }
            return null;
        }

        /// <summary>The created object as TValue; default when there is none or it is not a TValue.</summary>
        public TValue Create<TKey, TValue>(TKey key, params object[] args)
        {
            return Create((object)key, args) is TValue value ? value : default;
        }
    }
}
