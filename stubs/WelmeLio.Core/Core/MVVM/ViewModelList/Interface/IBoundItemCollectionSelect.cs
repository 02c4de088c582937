// Replacement for the framework's selectable list contract (WelmeLio.Core.MVVM); called members only.
using System.Collections.Generic;

namespace WelmeLio.Core.MVVM.ViewModelList.Interface
{
    /// <summary>A list of selectable items, whatever its model type: its selection, moved and removed by index.</summary>
    public interface IBoundItemCollectionSelect
    {
        int Count { get; }

        int SelectedCount { get; }

        /// <summary>The model of the item at the index.</summary>
        object ItemAt(int index);

        bool IndexInRange(int index);

        void RemoveAt(int index);

        /// <summary>The index of the first selected item; -1 when none is.</summary>
        int FirstSelectedIndex();

        /// <summary>The indexes of the selected items, ascending (descending when reversed).</summary>
        IEnumerable<int> GetSelectedIndexes(bool reversed);

        /// <summary>The first selected model of type T; null when there is none.</summary>
        T FirstSelectedItem<T>() where T : class;

        /// <summary>The selected models of type T, in list order.</summary>
        IEnumerable<T> GetSelectedItems<T>();

        bool SelectionCanMoveUp();

        bool SelectionCanMoveDown();

        /// <summary>Moves each selected item one place up (when the first is not at the top).</summary>
        void SelectionMoveUp();

        /// <summary>Moves each selected item one place down (when the last is not at the bottom).</summary>
        void SelectionMoveDown();
    }
}
