// Replacement for the framework's object helpers (WelmeLio.Core.Architecture.EntityRelationship.Helper); called members only.
using System;

namespace WelmeLio.Core.Architecture.EntityRelationship.Helper
{
    public static class ObjectHelper
    {
        /// <summary>Disposes the object when it is disposable (anything else, or null, is left alone); true when it was.</summary>
        public static bool TryDispose(this object value)
        {
            if (value is IDisposable disposable)
            {
                disposable.Dispose();
                return true;
            }
            return false;
        }
    }
}
