// Replacement for the framework's dispose helper (WelmeLio.Core.Architecture.EntityRelationship.Helper); called members only.
using System;

namespace WelmeLio.Core.Architecture.EntityRelationship.Helper
{
    public static class DisposeHelper
    {
        /// <summary>Disposes the object when it is disposable; anything else (or null) is left alone.</summary>
        public static void TryDispose(this object value)
        {
            (value as IDisposable)?.Dispose();
        }
    }
}
