/*
 * Node in a filter tree that is identified by a Guid, notifies property changes, knows its parent,
 * index and depth, and compiles into an evaluator.
 */
using System;
using System.ComponentModel;

using DataEdit.Engine.FilterFrame.Compiled.Interface;

using WelmeLio.Core.Collections.Interfaces;
using WelmeLio.Core.Collections.List.Record.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace DataEdit.Engine.FilterFrame.Filters.Interface
{
    public interface IFilterElement : IListItem<Guid>, IIdenifiable<Guid>, INotifyPropertyChanged
    {
        IFilterElement Parent { get; }
        /// <summary>
        /// Index and Depth are nullable, so a node may report no position.
        /// </summary>
        Nullable<int> Index { get; }
        Nullable<int> Depth { get; }

        bool HasColumn(Column column);

        IFilterCompiled Compile();
    }
}
