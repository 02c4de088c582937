// Replacement for the framework's model-to-view list adaptor (WelmeLio.Core.MVVM.ListSync); called members only.
using System;
using System.Collections.Generic;
using WelmeLio.Core.Collections.Events;
using WelmeLio.Core.Collections.Interfaces;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ViewModelList;

namespace WelmeLio.Core.MVVM.ListSync
{
    /// <summary>
    /// Keeps a bound item collection in step with a model list: every change of the model list is
    /// mirrored in the view, keeping the view items (and their selection) of the models that stay.
    /// With keepOrder the view follows the model list's order; otherwise new items go where the
    /// view's SortComparer puts them. While updates are held, changes wait for ReleaseUpdates.
    /// </summary>
    public class ObservableToBoundAdaptor<TModel, TItem> : IDisposable where TItem : ItemList<TModel>
    {
        private IObservableCollectionIndexed<TModel> _source;
        private readonly BoundItemCollection<TModel, TItem> _target;
        private readonly bool _keepOrder;
        private int _holdCount;
        private bool _changedWhileHeld;

        public ObservableToBoundAdaptor(IObservableCollectionIndexed<TModel> source, BoundItemCollection<TModel, TItem> target, bool keepOrder)
        {
            _source = source;
            _target = target;
            _keepOrder = keepOrder;
            _source.CollectionChanged += Source_CollectionChanged;
            Synchronise();
        }

        public void HoldUpdates()
        {
            _holdCount++;
        }

        public void ReleaseUpdates()
        {
            if (_holdCount > 0 && --_holdCount == 0 && _changedWhileHeld)
            {
                _changedWhileHeld = false;
                Synchronise();
            }
        }

        public void Dispose()
        {
            if (_source != null)
            {
                _source.CollectionChanged -= Source_CollectionChanged;
                _source = null;
            }
        }

        private void Source_CollectionChanged(IObservableCollectionIndexed<TModel> sender, CollectionChangeEventIndexedEventArgs<TModel> args)
        {
            if (_holdCount > 0)
            {
                _changedWhileHeld = true;
                return;
            }
            Synchronise();
        }

        /// <summary>Removes the items whose model left the list and adds items for new models.</summary>
        private void Synchronise()
        {
            HashSet<TModel> models = new HashSet<TModel>(_source, new ReferenceComparer());
            for (int index = _target.Count - 1; index >= 0; index--)
            {
                if (!models.Contains(_target[index].Model))
                {
                    _target.RemoveAt(index);
                }
            }
            for (int index = 0; index < _source.Count; index++)
            {
                TModel model = _source[index];
                int current = IndexOfModel(model);
                if (current < 0)
                {
                    if (_keepOrder)
                        _target.Insert(Math.Min(index, _target.Count), model);
                    else
                        _target.Add(model);
                }
                else if (_keepOrder && current != index && index < _target.Count)
                {
                    _target.Move(current, index);
                }
            }
        }

        private int IndexOfModel(TModel model)
        {
            for (int index = 0; index < _target.Count; index++)
            {
                if (ReferenceEquals(_target[index].Model, model))
                    return index;
            }
            return -1;
        }

        private sealed class ReferenceComparer : IEqualityComparer<TModel>
        {
            public bool Equals(TModel x, TModel y) => ReferenceEquals(x, y);

            public int GetHashCode(TModel obj) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
        }
    }
}
