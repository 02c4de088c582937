// Replacement for the framework's zone model registry (WelmeLio.Core); called members only.
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelmeLio.Core.Architecture.ZoneManager
{
    /// <summary>
    /// The view models that live in one zone. Set keeps one model per type (it replaces, and
    /// disposes, an earlier one of the type; setting null takes it away), Add keeps any number,
    /// Destroy removes and disposes.
    /// </summary>
    public class ZoneRegistery
    {
        private readonly ZoneBase _zone;
        private readonly List<object> _models = new List<object>();

        public ZoneRegistery(ZoneBase zone)
        {
            _zone = zone;
        }

        /// <summary>Registers the model as the one model of type T in the zone; returns it.</summary>
        public T Set<T>(T model)
        {
            var existing = _models.OfType<T>().Cast<object>().ToList();
            foreach (var old in existing)
            {
                if (!ReferenceEquals(old, model))
                {
                    Destroy(old);
                }
            }

            if (model != null && !_models.Contains(model))
            {
                Add(model);
            }
            return model;
        }

        public void Add(object model)
        {
            if (model == null || _models.Contains(model))
            {
                return;
            }
            _models.Add(model);
            _zone.OnRegisteryChanged(model, true);
        }

        public void Remove(object model)
        {
            if (model != null && _models.Remove(model))
            {
                _zone.OnRegisteryChanged(model, false);
            }
        }

        /// <summary>Removes the model and disposes it.</summary>
        public void Destroy(object model)
        {
            Remove(model);
            (model as IDisposable)?.Dispose();
        }

        /// <summary>The first model of type T (that matches the predicate, when one is given); null when none.</summary>
        public T Locate<T>(Func<T, bool> predicate = null) where T : class
        {
            return _models.OfType<T>().FirstOrDefault(m => predicate == null || predicate(m));
        }
    }
}
