/*
 * A view onto a document's data, with a stable ID, its owning document, its names and type, and
 * the underlying View; it raises property change notifications.
 */
using System;
using System.ComponentModel;

using DataEdit.Engine.Document.Constant;

using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataEdit.Engine.Document.Interface
{
    public interface IDataView : INotifyPropertyChanged
    {
        Guid ID { get; }
        DataDocument Document { get; }

        bool CanClose { get; }

        string TypeName { get; }
        string DisplayName { get; }

        string ManualName { get; set; }
        string Description { get; }

        DataViewType ViewType { get; }

        View DataView { get; }

        void UpdateState();
    }
}
