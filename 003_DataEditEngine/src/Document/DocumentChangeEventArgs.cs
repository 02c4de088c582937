using System;

using DataEdit.Engine.Document.Events;

namespace DataEdit.Engine.Document
{
    /// <summary>
    /// Tells what happened to a document.
    /// </summary>
    public class DocumentChangeEventArgs : EventArgs
    {
        public DocumentChangeEventArgs(DocumentChangeAction action)
        {
            Action = action;
        }

        public DocumentChangeAction Action { get; }
    }
}
