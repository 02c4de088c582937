/*
 * Models the sort list for the column picker. Each ColumnSortItem pairs a Column with the text
 * type and direction to sort it by, and ColumnSortItemCollection keeps these items ordered with
 * the most recently added column first. An item learns its owning collection when it is added and
 * loses it on removal or clear. Each real change to an item's type or direction goes back through
 * that owner to raise its change count, which HasChanged and ResetChanged read and clear.
 */
using WelmeLio.Core.Common;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;

using System;
using System.Collections.Generic;
using WelmeLio.Core.MVVM.ViewModelList.Embellisher;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;

namespace DataEdit.WPFGUI.ViewControl.ColumnSelectSort.Model
{
  public class ColumnSortItem : NotificationObject
  {
    #region Construction
    /// <summary>
    /// The sort type starts as the column's own type, and the direction starts as ascending.
    /// </summary>
    public ColumnSortItem(Column column)
    {
      _sortColumn = column;

      _textType = column.ColumnType;
      _sortDirection = SortDirection.Ascending;
    }
    #endregion

    #region Data
    /// <summary>
    /// This is null while the item is outside a collection, so changes made then are not counted.
    /// </summary>
    private ColumnSortItemCollection    _owner;
    private readonly Column             _sortColumn;
    private TextType                    _textType;
    private SortDirection               _sortDirection;

    public Column                       SortColumn { get { return _sortColumn; } }
    /// <summary>
    /// The name is read from the column on every get, so after a rename only a notification is
    /// needed (see FireChanged).
    /// </summary>
    public string                       DisplayName { get { return _sortColumn.DisplayName(); } }
    public TextType                     SortType 
    { 
      get { return _textType; }
      set
      {
        // The change count is raised only when SetAndNotify reports a change, so setting the same
        // value again does not mark the list changed.
        if (SetAndNotify(ref _textType, value))
          _owner?._IncChangeCount();
      } 
    }
    public SortDirection                Direction 
    { 
      get { return _sortDirection; }
      set
      {
        if (SetAndNotify(ref _sortDirection, value))
        {
          _owner?._IncChangeCount();
          // Both boolean views come from the same direction field, so bindings to them must be
          // told to re-read.
          RaisePropertyChanged("SortAscending");
          RaisePropertyChanged("SortDescending");
        }
      }
    }
    public bool                         SortAscending 
    {
      get { return _sortDirection == SortDirection.Ascending; }
      // Setting false picks the opposite direction, so two bound controls act like a radio pair.
      set { Direction = (value ? SortDirection.Ascending : SortDirection.Descending); } 
    }
    public bool                         SortDescending 
    {
      get { return _sortDirection == SortDirection.Descending; }
      set { Direction = (value ? SortDirection.Descending : SortDirection.Ascending); }
    }
    public ColumnSortItemCollection     Owner
    {
      get { return _owner; }
      internal set { _owner = value; }
    }
    #endregion

    #region Internal Implementation
    /// <summary>
    /// Raising DisplayName makes bindings fetch the column's current name.
    /// </summary>
    internal void FireChanged()
    {
      RaisePropertyChanged("DisplayName");
    }
    #endregion
  }

  public class ColumnSortItemCollection : BoundItemCollectionSelect<ColumnSortItem, ItemSelect<ColumnSortItem>>
  {
    #region Construction
    public ColumnSortItemCollection(Func<ColumnSortItem, ItemSelect<ColumnSortItem>> funcCreateDest)
      : base(funcCreateDest)
    {
    }
    #endregion

    #region Change Count
    public void                       ResetChanged()
    {
      base.ChangeCount = 0;
    }
    internal bool                     HasChanged()
    {
      return base.ChangeCount > 0;
    }
    #endregion

    #region List functions

    /// <summary>
    /// All the columns
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public ItemSelect<ColumnSortItem> this[Column index]
    {
      // Columns are matched with ==, and the wrapper is returned rather than the model, so callers
      // can set IsSelected.
      get { return FindEntry((item) => { return item.SortColumn == index; }); }
    }
    /// <summary>
    /// Insert new sort column. Or update the sort direction to + then -. If already first
    /// </summary>
    /// <param name="column"></param>
    public void Add(Column column)
    {
      int intIndex;

      // If the column is new, it goes to the front. If it is already first, its direction flips.
      // Otherwise it moves to the front. For example, [A,B,C] with Add(C) gives [C,A,B], and a
      // second Add(C) flips C from ascending to descending.
      intIndex = IndexOf((item) => { return item.SortColumn == column; });
      if (intIndex == -1)
        // Place it first in our list to sort by
        Insert(0, new ColumnSortItem(column));
      else
      { 
        ColumnSortItem selected = base[intIndex].Model;

        // Since we are already in the list. Change the column direction if first of the sorting
        // otherwise move the column to be first
        if (intIndex == 0)
          selected.SortAscending = !selected.SortAscending;   // Easier than setting value and raising it ourselves
        else
        {
          // RemoveAt clears Owner and Insert sets it again, so the moved item stays counted.
          RemoveAt(intIndex);
          Insert(0, selected);
        }
      }
    }
    public void Remove(Column column)
    {
      RemoveAll((item) => { return item.SortColumn == column; });
    }
    public int IndexOf(String strName)
    {
      // This list should be small, so performance isn't a concern later.
      // Possible but doesn't have a lot of value.
      for (int intIndex = 0; intIndex < Count; intIndex++)
      {
        // The lookup matches the column's Name, not its display name, and returns the first match
        // or -1.
        if (string.Compare(base[intIndex].Model.SortColumn.Name, strName) == 0)
          return intIndex;
      }
      return -1;
    }
    #endregion

    #region List Members overrides
    protected override void OnItemAdded(ItemSelect<ColumnSortItem> tModelView)
    {
      tModelView.Model.Owner = this;
      base.OnItemAdded(tModelView);
    }
    protected override void OnItemRemoving(ItemSelect<ColumnSortItem> tModelView)
    {
      tModelView.Model.Owner = null;
      base.OnItemRemoving(tModelView);
    }
    protected override void OnListClearing()
    {
      // We need to reset owner as the items are going away
      for (int intIndex = 0; intIndex < Count; intIndex++)
        base[intIndex].Model.Owner = null;

      base.OnListClearing();
    }
    #endregion

    #region ObservableCollection Overrides - Disallowed Changes
    /// <summary>
    /// A whole-list notification is allowed only as Reset.
    /// </summary>
    protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedAction changeAction)
    {
      if (changeAction != System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
        throw new AccessViolationException();

      base.OnCollectionChanged(changeAction);
    }
    protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedAction changeAction, ItemSelect<ColumnSortItem> value, int intIndex)
    {
      // In the action enum, Add and Remove are the only values up to Remove, so Replace, Move and
      // Reset are rejected here.
      if (changeAction > System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
        throw new AccessViolationException();

      base.OnCollectionChanged(changeAction, value, intIndex);
    }
    protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedAction changeAction, ItemSelect<ColumnSortItem> value, int intIndex, int oldIndex)
    {
      // The overload that carries an old index accepts only Move.
      if (changeAction != System.Collections.Specialized.NotifyCollectionChangedAction.Move)
        throw new AccessViolationException();

      base.OnCollectionChanged(changeAction, value, intIndex, oldIndex);
    }
    #endregion

    #region Internal Functionality
    internal void _IncChangeCount()
    {
      base.ChangeCount++;
    }
    #endregion
  }
}
