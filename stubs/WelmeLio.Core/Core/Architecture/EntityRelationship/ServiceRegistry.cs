// Replacement for the framework's service registry (WelmeLio.Core); called members only.
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelmeLio.Core.Architecture.EntityRelationship
{
    /// <summary>
    /// Maps a service interface to one instance of its implementation. A service registered with
    /// createNow = false is built on its first Locate. One registry stands behind both
    /// ApplicationInstance.Current.Services and ZoneApplication.Current.Services.
    /// </summary>
    public class ServiceRegistry
    {
        private sealed class Entry
        {
            public Type Implementation;
            public Object Instance;
            public Boolean Scoped;
        }

        private readonly Object _lock = new Object();
        private readonly Dictionary<Type, Entry> _entries = new Dictionary<Type, Entry>();

        public void RegisterService<TInterface, TImplementation>(Boolean createNow)
            where TImplementation : class, TInterface, new()
        {
            Register(typeof(TInterface), typeof(TImplementation), createNow, false);
        }

        /// <summary>
        /// A scoped service takes part in the application's life (IScopeApplication): the
        /// application asks ScopedServices for them at start and close.
        /// </summary>
        public void RegisterScopedService<TInterface, TImplementation>()
            where TImplementation : class, TInterface, new()
        {
            Register(typeof(TInterface), typeof(TImplementation), true, true);
        }

        private void Register(Type serviceType, Type implementation, Boolean createNow, Boolean scoped)
        {
            Entry entry = new Entry { Implementation = implementation, Scoped = scoped };
            if (createNow)
            {
                entry.Instance = Activator.CreateInstance(implementation);
            }

            lock (_lock)
            {
                _entries[serviceType] = entry;
            }
        }

        /// <summary>Returns the service; throws when nothing is registered for it.</summary>
        public T Locate<T>() where T : class
        {
            T service = TryLocate<T>();
            if (service == null)
            {
                throw new InvalidOperationException("No service registered for " + typeof(T).FullName);
            }
            return service;
        }

        /// <summary>Returns the service, or null when nothing is registered for it.</summary>
        public T TryLocate<T>() where T : class
        {
            lock (_lock)
            {
                if (!_entries.TryGetValue(typeof(T), out Entry entry))
                {
                    return null;
                }
                if (entry.Instance == null)
                {
                    entry.Instance = Activator.CreateInstance(entry.Implementation);
                }
                return (T)entry.Instance;
            }
        }

        public Boolean IsRegistered<T>()
        {
            lock (_lock)
            {
                return _entries.ContainsKey(typeof(T));
            }
        }

        /// <summary>Every created instance of the scoped services, in registration order.</summary>
        public IEnumerable<Object> ScopedServices()
        {
            List<Entry> scoped;
            lock (_lock)
            {
                scoped = _entries.Values.Where(e => e.Scoped).ToList();
            }
            foreach (Entry entry in scoped)
            {
                if (entry.Instance == null)
                {
                    entry.Instance = Activator.CreateInstance(entry.Implementation);
                }
                yield return entry.Instance;
            }
        }

        /// <summary>Removes the service; an instance that is IDisposable is disposed.</summary>
        public void Remove<T>()
        {
            Entry entry;
            lock (_lock)
            {
                if (!_entries.Remove(typeof(T), out entry))
                {
                    return;
                }
            }
            (entry.Instance as IDisposable)?.Dispose();
        }
    }
}
