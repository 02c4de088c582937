// Replacement for the framework's bindable indexed list (WelmeLio.Core.Collections.List.Indexed); called members only.
using System.Collections.Specialized;
using System.ComponentModel;
using CollectionChangeAction = WelmeLio.Core.Collections.Constant.CollectionChangeAction;

namespace WelmeLio.Core.Collections.List.Indexed
{
    /// <summary>
    /// SyncableIndexed that also tells bound views of each finished change (INotifyCollectionChanged
    /// as a reset, and Count).
    /// </summary>
    public class SyncableIndexedNotify<T> : SyncableIndexed<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        protected override void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex)
        {
            base.OnCollectionChanged(changeAction, intIndex);
            switch (changeAction)
            {
                // Remove and Clear come before the change; the views hear of it once it is done.
                case CollectionChangeAction.Add:
                case CollectionChangeAction.RemoveAt:
                case CollectionChangeAction.Replace:
                case CollectionChangeAction.Reset:
                    RaiseChanged();
                    break;
            }
        }

        protected override void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex, int intOtherIndex)
        {
            base.OnCollectionChanged(changeAction, intIndex, intOtherIndex);
            RaiseChanged();
        }

        private void RaiseChanged()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Count)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
