/*
 * Internal hook that lets a view collection take ownership of a view, which is also disposable.
 */
using System;
using DataEdit.Engine.Document.DocumentView;

namespace DataEdit.Engine.Document.Interface
{
    internal interface IDataViewInt : IDisposable
    {
        void SetOwner(DocumentViewCollection viewCollection);
    }
}
