// Replacement for the framework's observable indexed list (WelmeLio.Core.Collections.List.Indexed); called members only.
using WelmeLio.Core.Collections.Events;
using WelmeLio.Core.Collections.Interfaces;
using ChangeAction = WelmeLio.Core.Collections.Constant.CollectionChangeAction;
using EventAction = WelmeLio.Core.Collections.Events.CollectionChangeAction;

namespace WelmeLio.Core.Collections.List.Indexed
{
    /// <summary>
    /// SyncableIndexed that raises CollectionChanged once each change is done.
    /// </summary>
    public class SyncableIndexedNotify<T> : SyncableIndexed<T>, IObservableCollectionIndexed<T>
    {
        public event CollectionChangeEventIndexedDelegate<T> CollectionChanged;

        protected override void OnCollectionChanged(ChangeAction changeAction, int intIndex)
        {
            base.OnCollectionChanged(changeAction, intIndex);
            // Remove and Clear come before the change; listeners hear of it once it is done.
            switch (changeAction)
            {
                case ChangeAction.Add:
                    RaiseChanged(EventAction.AddItem, intIndex);
                    break;
                case ChangeAction.RemoveAt:
                    RaiseChanged(EventAction.RemoveItem, intIndex);
                    break;
                case ChangeAction.Replace:
                    RaiseChanged(EventAction.SetItem, intIndex);
                    break;
                case ChangeAction.Reset:
                    RaiseChanged(EventAction.ClearCollection, intIndex);
                    break;
            }
        }

        protected override void OnCollectionChanged(ChangeAction changeAction, int intIndex, int intOtherIndex)
        {
            base.OnCollectionChanged(changeAction, intIndex, intOtherIndex);
            RaiseChanged(EventAction.MoveItem, intIndex, intOtherIndex);
        }

        private void RaiseChanged(EventAction changeAction, int index, int otherIndex = -1)
        {
            CollectionChanged?.Invoke(this, new CollectionChangeEventIndexedEventArgs<T>(changeAction, index, otherIndex));
        }
    }
}
