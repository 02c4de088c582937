using WelmeLio.Core.Common;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModelList;
using WelmeLio.Core.MVVM.ViewModelListSync;
using WelmeLio.Core.MVVM.ViewModelListSync.Events;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.Text.Extensions;
using DataEdit.Engine.FilterFrame.Constant;
using DataEdit.Engine.FilterFrame.Filters;
using DataEdit.Engine.FilterFrame.Filters.Interface;
using DataEdit.Engine.FilterFrame.Filters.Shared;
using DataEdit.Engine.FilterFrame.Helper;
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewControl.FilterEdit.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events;

namespace DataEdit.WPFGUI.ViewControl.FilterEdit
{
  /// <summary>
  /// Defines the <see cref="DataEdit.WPFGUI.ViewControl.FilterEdit.FilterEditControlModel" />
  /// </summary>
  public class FilterEditControlModel : NotificationObject
  {

    /// <summary>
    /// Defines the _columnsSource
    /// </summary>
    private IColumnCollection _columnsSource = null;

    /// <summary>
    /// Defines the _filterRoot
    /// </summary>
    private Filter_Root _filterRoot = null;


    /// <summary>
    /// Defines the _holdUpdates
    /// </summary>
    private bool _holdUpdates = false;

    /// <summary>
    /// Defines the _delayedReset
    /// </summary>
    private bool _delayedReset = false;

    /// <summary>
    /// Defines the _searchText
    /// </summary>
    private string _searchText = null;

    /// <summary>
    /// Defines the _sourceTitle
    /// </summary>
    private string _sourceTitle = "Source Columns";

    /// <summary>
    /// Defines the _selectedTitle
    /// </summary>
    private string _selectedTitle = "Filter Columns";


    /// <summary>
    /// Defines the _viewColumnSource
    /// </summary>
    private readonly ColumnItemCollection _viewColumnSource;

    /// <summary>
    /// Defines the _viewFilter
    /// </summary>
    private readonly FilterViewItemCollection _viewFilter;


    /// <summary>
    /// Defines the _viewAdaptor
    /// </summary>
    private FilterToViewAdaptor _viewAdaptor = null;


    /// <summary>
    /// Defines the _elementMatchText
    /// </summary>
    private readonly List<ListEntry<ElementMatchText>> _elementMatchText;

    /// <summary>
    /// Defines the _elementMatchValue
    /// </summary>
    private readonly List<ListEntry<ElementMatchValue>> _elementMatchValue;

    /// <summary>
    /// Defines the _columnTypes
    /// </summary>
    private readonly List<ListEntry<TextType>> _columnTypes;

    /// <summary>
    /// Defines the _columnTypesAll
    /// </summary>
    private readonly List<ListEntry<TextType>> _columnTypesAll;

    /// <summary>
    /// Defines the _comparisonText
    /// </summary>
    private readonly List<ListEntry<ComparisonText>> _comparisonText;

    /// <summary>
    /// Defines the _comparisonValue
    /// </summary>
    private readonly List<ListEntry<ComparisonValue>> _comparisonValue;

    /// <summary>
    /// Defines the _groupMatch
    /// </summary>
    private readonly List<ListEntry<GroupMatch>> _groupMatch;


    /// <summary>
    /// Defines the _cmdClearSearch
    /// </summary>
    private RelayCommand _cmdClearSearch = null;



    /// <summary>
    /// Defines the _relayCmdAddGroup
    /// </summary>
    private RelayCommand _relayCmdAddGroup = null;

    /// <summary>
    /// Defines the _relayCmdAddColumn
    /// </summary>
    private RelayCommand _relayCmdAddColumn = null;

    /// <summary>
    /// Defines the _relayCmdRemoveColumn
    /// </summary>
    private RelayCommand _relayCmdRemoveColumn = null;

    /// <summary>
    /// Defines the _relayCmdMoveUp
    /// </summary>
    private RelayCommand _relayCmdMoveUp = null;

    /// <summary>
    /// Defines the _relayCmdMoveDown
    /// </summary>
    private RelayCommand _relayCmdMoveDown = null;



    /// <summary>
    /// Defines the _relayCmdGroupCreate
    /// </summary>
    private RelayCommand _relayCmdGroupCreate = null;

    /// <summary>
    /// Defines the _relayCmdGroupExtract
    /// </summary>
    private RelayCommand _relayCmdGroupExtract = null;

    /// <summary>
    /// Defines the _relayCmdGroupMerge
    /// </summary>
    private RelayCommand _relayCmdGroupMerge = null;









    /// <summary>
    /// Initializes a new instance of the <see cref="FilterEditControlModel"/> class.
    /// </summary>
    public FilterEditControlModel()
    {
      // True presumably makes the source list track selection; its rows are swapped wholesale by
      // RefreshSourceColumnList, which restores the selection afterwards.
      this._viewColumnSource = new ColumnItemCollection(true);
      this._viewFilter = new FilterViewItemCollection((IFilterElement rule) => new FilterViewItem(rule));

      this._elementMatchText = Enum<ElementMatchText>.GetDisplayList().ToList();
      this._elementMatchValue = Enum<ElementMatchValue>.GetDisplayList().ToList();
      // The None type is left out here so type conditions can only pick a real type;
      // ColumnTypesAll keeps it for places that also need "no type".
      this._columnTypes = Enum<TextType>.GetDisplayList((TextType typ) => typ != TextType.None).ToList();
      this._columnTypesAll = Enum<TextType>.GetDisplayList().ToList();
      this._comparisonText = Enum<ComparisonText>.GetDisplayList().ToList();
      // The value comparisons are built by hand so the lists show operator symbols such as ">="
      // instead of the enum display names.
      this._comparisonValue = new List<ListEntry<ComparisonValue>>();
      this._comparisonValue.Add(new ListEntry<ComparisonValue>("=", ComparisonValue.Equal));
      this._comparisonValue.Add(new ListEntry<ComparisonValue>(">", ComparisonValue.Greater_than));
      this._comparisonValue.Add(new ListEntry<ComparisonValue>(">=", ComparisonValue.Greater_than_or_Equal));
      this._comparisonValue.Add(new ListEntry<ComparisonValue>("<", ComparisonValue.Less_than));
      this._comparisonValue.Add(new ListEntry<ComparisonValue>("<=", ComparisonValue.Less_than_or_Equal));
      this._groupMatch = Enum<GroupMatch>.GetDisplayList().ToList();
    }

    /// <summary>
    /// Gets or sets a value indicating the Search Text.
    /// </summary>
    public string SearchText
    {
      get { return _searchText; }
      // The source list is rebuilt only when the text actually changes, because SetAndNotify
      // returns false for an equal value.
      set { if (SetAndNotify(ref _searchText, value)) RefreshSourceColumnList(); }
    }

    /// <summary>
    /// Gets or sets the source columns
    /// </summary>
    public IColumnCollection SourceColumns
    {
      get { return _columnsSource; }
      set
      {
        // Handlers are moved only on a real change; assigning the same collection again would
        // otherwise subscribe ColumnChange twice.
        if (!object.Equals(_columnsSource, value))
        {
          // Remove Event Handlers
          if (_columnsSource != null)
          {
            // Both views are emptied when the old source is dropped, so no row or condition row
            // still points at columns of the previous collection.
            _columnsSource.ColumnChange -= _observableSource_ColumnChange;
            _viewFilter.Clear();
            _viewColumnSource.Clear();
          }

          // Set Internal Storage
          _columnsSource = value;
          if (_columnsSource != null)
          {
            // The list is loaded before subscribing, so a column change raised during the load is
            // not handled against a half-built list.
            this.RefreshSourceColumnList();

            _columnsSource.ColumnChange += _observableSource_ColumnChange;
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets the source list column header.
    /// </summary>
    public string SourceTitle
    {
      get { return _sourceTitle; }
      set { SetAndNotify(ref _sourceTitle, value); }
    }

    /// <summary>
    /// Gets or sets the selected filter column header.
    /// </summary>
    public string SelectedTitle
    {
      get { return _selectedTitle; }
      set { SetAndNotify(ref _selectedTitle, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating the Filter
    /// </summary>
    public Filter_Root Filter
    {
      get { return _filterRoot; }
      set
      {
        // If not existing value
        if (!object.Equals(_filterRoot, value))
        {
          // Remove Event Handlers
          if (_viewAdaptor != null)
          {
            _viewAdaptor.Dispose();
            _viewAdaptor = null;
          }
          if (_filterRoot != null)
          {
            _viewFilter.SelectionChanged -= _viewFilter_SelectionChanged;
          }

          // Set Internal Storage
          _filterRoot = value;
          if (_filterRoot != null)
          {
            // The adaptor fills _viewFilter from the new root, and UpdateIndices then numbers the
            // whole tree before the user can act on it.
            _viewAdaptor = new FilterToViewAdaptor(_filterRoot, _viewFilter);

            _viewFilter.SelectionChanged += _viewFilter_SelectionChanged;
            _filterRoot.UpdateIndices();
          }
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether the Updates are held or live.
    /// </summary>
    public bool UpdatesHeld { get { return _holdUpdates; } }

    /// <summary>
    /// Hold updates buffer property changes to prevent multiple responses.
    /// </summary>
    /// <returns>True if updates hold, false otherwise.</returns>
    public bool UpdatesHold()
    {
      // Holds do not nest: a second hold returns false, and only the caller that got true should
      // call UpdatesRelease.
      if (_holdUpdates)
      {
        return false;
      }
      else
      {
        _holdUpdates = true;
        RaisePropertyChanged(nameof(UpdatesHeld));
        // Any reset flagged by an earlier hold is dropped; only column changes arriving during
        // this hold count.
        _delayedReset = false;
        _viewAdaptor?.HoldUpdates();
        return true;
      }
    }

    /// <summary>
    /// Release updates will release live updates after a Hold event.
    /// See Hold Updates to change the updates to occur in hold.
    /// </summary>
    /// <returns>Always false.</returns>
    public bool UpdatesRelease()
    {
      if (_holdUpdates)
      {
        // The order matters: the source list is rebuilt first and the flag cleared before
        // Filter_Clean, and the adaptor is released last, so the view gets the finished tree in
        // one pass.
        RefreshSourceColumnList();
        _holdUpdates = false;
        RaisePropertyChanged(nameof(UpdatesHeld));
        // Set by _observableSource_ColumnChange when a column change arrives while held; one
        // cleanup covers any number of such changes.
        if (_delayedReset)
        {
          _delayedReset = false;
          Filter_Clean();
        }
        _viewAdaptor?.ReleaseUpdates();
      }
      return false;
    }

    /// <summary>
    /// Gets the source column view
    /// </summary>
    public ColumnItemCollection ViewColumnsSource
    {
      get { return _viewColumnSource; }
    }

    /// <summary>
    /// Gets the filter element view
    /// </summary>
    public FilterViewItemCollection ViewColumnsSort
    {
      get { return _viewFilter; }
    }


    /// <summary>
    /// Gets the text element matches
    /// </summary>
    public IEnumerable<ListEntry<ElementMatchText>> ElementMatchesText
    {
      get { return _elementMatchText; }
    }

    /// <summary>
    /// Gets the value element matches
    /// </summary>
    public IEnumerable<ListEntry<ElementMatchValue>> ElementMatchesValue
    {
      get { return _elementMatchValue; }
    }



    /// <summary>
    /// Gets the column types, excluding none
    /// </summary>
    public IEnumerable<ListEntry<TextType>> ColumnTypes
    {
      get { return _columnTypes; }
    }

    /// <summary>
    /// Gets all column types
    /// </summary>
    public IEnumerable<ListEntry<TextType>> ColumnTypesAll
    {
      get { return _columnTypesAll; }
    }

    /// <summary>
    /// Gets the text comparisons
    /// </summary>
    public IEnumerable<ListEntry<ComparisonText>> ComparisonsText
    {
      get { return _comparisonText; }
    }

    /// <summary>
    /// Gets the value comparisons
    /// </summary>
    public IEnumerable<ListEntry<ComparisonValue>> ComparisonsValue
    {
      get { return _comparisonValue; }
    }

    /// <summary>
    /// Gets the group matches
    /// </summary>
    public IEnumerable<ListEntry<GroupMatch>> GroupMatches
    {
      get { return _groupMatch; }
    }


    /// <summary>
    /// Gets the command which clears the search text.
    /// </summary>
    public ICommand CommandClearSearch
    {
      get
      { return _cmdClearSearch ?? (_cmdClearSearch = new RelayCommand(ActionClearSearch, CanClearSearch)); }
    }


    /// <summary>
    /// Gets the AddGroup
    /// </summary>
    public RelayCommand CommandAddGroup
    {
      get
      { return _relayCmdAddGroup ?? (_relayCmdAddGroup = new RelayCommand(ActionAddGroup, ActionCanAddGroup)); }
    }

    /// <summary>
    /// Gets the AddColumn
    /// </summary>
    public RelayCommand CommandAddColumn
    {
      get
      { return _relayCmdAddColumn ?? (_relayCmdAddColumn = new RelayCommand(ActionAddColumn, ActionCanAddColumn)); }
    }

    /// <summary>
    /// Gets the RemoveColumn
    /// </summary>
    public RelayCommand CommandRemoveColumn
    {
      get
      { return _relayCmdRemoveColumn ?? (_relayCmdRemoveColumn = new RelayCommand(ActionRemoveColumn, ActionCanRemoveColumn)); }
    }

    /// <summary>
    /// Gets the MoveUp
    /// </summary>
    public RelayCommand CommandMoveUp
    {
      get
      { return _relayCmdMoveUp ?? (_relayCmdMoveUp = new RelayCommand(ActionMoveUp, ActionCanMoveUp)); }
    }

    /// <summary>
    /// Gets the MoveDown
    /// </summary>
    public RelayCommand CommandMoveDown
    {
      get
      { return _relayCmdMoveDown ?? (_relayCmdMoveDown = new RelayCommand(ActionMoveDown, ActionCanMoveDown)); }
    }

    /// <summary>
    /// Gets the GroupCreate
    /// </summary>
    public RelayCommand CommandGroupCreate
    {
      get
      { return _relayCmdGroupCreate ?? (_relayCmdGroupCreate = new RelayCommand(ActionGroupCreate, ActionCanGroupCreate)); }
    }

    /// <summary>
    /// Gets the GroupExtract
    /// </summary>
    public RelayCommand CommandGroupExtract
    {
      get
      { return _relayCmdGroupExtract ?? (_relayCmdGroupExtract = new RelayCommand(ActionGroupExtract, ActionCanGroupExtract)); }
    }

    /// <summary>
    /// Gets the GroupMerge
    /// </summary>
    public RelayCommand CommandGroupMerge
    {
      get
      { return _relayCmdGroupMerge ?? (_relayCmdGroupMerge = new RelayCommand(ActionGroupMerge, ActionCanGroupMerge)); }
    }


    #region [ Actions ]

    /// <summary>
    /// The ActionClearSearch
    /// </summary>
    /// <param name="obj">The <see cref="object"/></param>
    private void ActionClearSearch(object obj)
    {
      this.SearchText = null;
    }

    /// <summary>
    /// The CanClearSearch
    /// </summary>
    /// <param name="obj">The <see cref="object"/></param>
    /// <returns>The <see cref="bool"/></returns>
    private bool CanClearSearch(object obj)
    {
      return !string.IsNullOrEmpty(_searchText);
    }



    /// <summary>
    /// The ActionAddGroup
    /// </summary>
    /// <param name="objParams">The <see cref="object"/></param>
    private void ActionAddGroup(object objParams)
    {
      // With no selection the new group goes to the top of the root; with a selected group it goes
      // first inside that group; otherwise just below the selected row.
      FilterViewItem viewItem = _viewFilter.FirstSelectedEntry();
      IFilterContainer filterGroup = FindContainer(viewItem);
      int iInsert = 0;
      Filter_Element filterGrp = new Filter_Group();

      if (viewItem != null)
      {
        // When the selected row is itself a group, FindContainer returns that group, IndexOf finds
        // -1 and the insert index becomes 0.
        iInsert = filterGroup.Filters.IndexOf(viewItem.Filter as Filter_Element) + 1;
      }
      filterGroup.Filters.Insert(iInsert, filterGrp);
    }

    /// <summary>
    /// The ActionCanAddGroup
    /// </summary>
    /// <param name="objParam">The <see cref="object"/></param>
    /// <returns>The <see cref="bool"/></returns>
    private bool ActionCanAddGroup(object objParam)
    {
      return _viewColumnSource.Count > 0;
    }

    /// <summary>
    /// The ActionAddColumn
    /// </summary>
    /// <param name="objParams">The <see cref="object"/></param>
    private void ActionAddColumn(object objParams)
    {
      // The command parameter picks the condition kind; an unknown or missing parameter gives a
      // text compare.
      string type = objParams.GetParameter<string>(string.Empty).ToLower();
      List<Column> columnList = _viewColumnSource.GetSelectedItems().ToList();
      FilterViewItem viewItem = _viewFilter.FirstSelectedEntry();
      IFilterContainer filterGroup = FindContainer(_viewFilter.FirstSelectedEntry());
      Filter_Element filterNew;
      int iInsert = 0;

      foreach (Column column in columnList)
      {
        switch (type)
        {
          case "text":
            filterNew = new Filter_Text_Compare(column);
            break;
          case "value":
            filterNew = new Filter_Value_Compare(column);
            break;
          case "compare":
            filterNew = new Filter_Column_Compare(column);
            break;
          case "length":
            filterNew = new Filter_Value_Length(column);
            break;
          case "type":
            filterNew = new Filter_Value_Type(column);
            break;
          default:
            filterNew = new Filter_Text_Compare(column);
            break;
        }

        // The index is recomputed each pass, so every new condition goes straight after the
        // selected row; three selected columns A, B, C end up as C, B, A. With no selection each
        // goes to index 0, giving the same reversed order.
        if (viewItem != null)
        {
          iInsert = filterGroup.Filters.IndexOf(viewItem.Filter as Filter_Element) + 1;
        }
        filterGroup.Filters.Insert(iInsert, filterNew);
      }
      // Indices are renumbered once after all inserts, not per insert.
      _filterRoot.UpdateIndices();
    }

    /// <summary>
    /// The ActionCanAddColumn
    /// </summary>
    /// <param name="objParam">The <see cref="object"/></param>
    /// <returns>The <see cref="bool"/></returns>
    private bool ActionCanAddColumn(object objParam)
    {
      return this._viewColumnSource.SelectedCount > 0;
    }

    /// <summary>
    /// The ActionRemoveColumn
    /// </summary>
    /// <param name="objParams">The <see cref="object"/></param>
    private void ActionRemoveColumn(object objParams)
    {
      // The selection is copied first because removing filters changes the view being enumerated.
      foreach (Filter_Element filter in _viewFilter.GetSelectedItems().ToList())
      {
        IFilterContainer parent = filter.GetContainer();
        if (parent != null)
        {
          parent.Filters.Remove(filter);
        }
      }
      _filterRoot.UpdateIndices();
    }

    /// <summary>
    /// The ActionCanRemoveColumn
    /// </summary>
    /// <param name="objParam">The <see cref="object"/></param>
    /// <returns>The <see cref="bool"/></returns>
    private bool ActionCanRemoveColumn(object objParam)
    {
      if (_viewFilter.SelectedCount > 0)
      {
        // The root row can never be removed.
        return !(_viewFilter.FirstSelectedEntry()?.Filter is Filter_Root);
      }
      return false;
    }

    /// <summary>
    /// The ActionMoveUp
    /// </summary>
    /// <param name="objParams">The <see cref="object"/></param>
    private void ActionMoveUp(object objParams)
    {
      List<FilterViewItem> listRules = _viewFilter.GetSelected().ToList();
      if (listRules.Count > 0)
      {
        Filter_Element filter;
        Filter_Group filterGroup, filterPrev;

        // Rows are handled top to bottom so a moved row does not pass over a selected row still to
        // be moved.
        for (int i = 0; i < listRules.Count; i++)
        {
          filter = listRules[i].Filter as Filter_Element;
          filterGroup = filter.GetContainer() as Filter_Group;
          if (filterGroup != null)
          {
            filterPrev = GetPreviousContainer(_viewFilter.IndexOf(listRules[i]));
            // A group, a first row, or a row whose row above shares its group just moves one place
            // within its own group.
            if ((filterPrev == null) || (filter is Filter_Group) || Object.Equals(filterGroup, filterPrev))
            {
              filterGroup.Filters.MoveItem(filter, -1);
            }
            else
            {
              // Otherwise the row leaves its group for the group of the row above: it is placed
              // where its old group sits in that group, which is just above it, or appended when
              // its old group is not a child there.
              int Index = filterPrev.Filters.IndexOf(filterGroup);
              filterGroup.Filters.Remove(filter);
              if (Index == -1)
              {
                filterPrev.Filters.Add(filter);
              }
              else
              {
                filterPrev.Filters.Insert(Index, filter);
              }
            }
          }
        }
      }
      _filterRoot.UpdateIndices();
    }

    /// <summary>
    /// The ActionCanMoveUp
    /// </summary>
    /// <param name="objParam">The <see cref="object"/></param>
    /// <returns>The <see cref="bool"/></returns>
    private bool ActionCanMoveUp(object objParam)
    {
      FilterViewItem viewItem = _viewFilter.FirstSelectedEntry();
      if (viewItem == null) return false;

      // Row 0 is the root and row 1 is its first child, so only rows from index 2 can move up.
      return (_viewFilter.IndexOf(viewItem) > 1);
    }

    /// <summary>
    /// The ActionMoveDown
    /// </summary>
    /// <param name="objParams">The <see cref="object"/></param>
    private void ActionMoveDown(object objParams)
    {
      List<FilterViewItem> listRules = _viewFilter.GetSelected().ToList();
      if (listRules.Count > 0)
      {
        Filter_Element filter;
        Filter_Group filterGroup, filterNext;

        // Rows are handled bottom to top, mirroring ActionMoveUp, so moved rows do not jump over
        // selected rows below them.
        for (int i = listRules.Count - 1; i >= 0; i--)
        {
          filter = listRules[i].Filter as Filter_Element;
          filterGroup = filter.GetContainer() as Filter_Group;
          if (filterGroup != null)
          {
            filterNext = GetNextContainer(_viewFilter.IndexOf(listRules[i]));
            if ((filterNext == null) || (filter is Filter_Group) || Object.Equals(filterGroup, filterNext))
            {
              filterGroup.Filters.MoveItem(filter, 1);
            }
            else
            {
              // The row joins the next group, just after its old group when that group is a child
              // there, or at the top of the next group when it is not.
              int Index = filterNext.Filters.IndexOf(filterGroup);
              filterGroup.Filters.Remove(filter);
              if (Index == -1)
              {
                filterNext.Filters.Insert(0, filter);
              }
              else
              {
                filterNext.Filters.Insert(Index + 1, filter);
              }
            }
          }
        }
      }
      _filterRoot.UpdateIndices();
    }

    /// <summary>
    /// The ActionCanMoveDown
    /// </summary>
    /// <param name="objParam">The <see cref="object"/></param>
    /// <returns>The <see cref="bool"/></returns>
    private bool ActionCanMoveDown(object objParam)
    {
      FilterViewItem viewItem = _viewFilter.LastSelectedEntry();
      if (viewItem == null) return false;

      // Moving down is blocked while the root row (index 0) is selected and when the last selected
      // row is already the last row.
      return !_viewFilter[0].IsSelected && (_viewFilter.IndexOf(viewItem) < _viewFilter.Count - 1);
    }




    /// <summary>
    /// The ActionGroupCreate
    /// </summary>
    /// <param name="objParams">The <see cref="object"/></param>
    private void ActionGroupCreate(object objParams)
    {
      List<IFilterElement> listRules = _viewFilter.GetSelectedItems().ToList();
      if (listRules.Count > 0)
      {
        // All selected rows share this container, as _viewFilter_SelectionChanged keeps the
        // selection inside one parent.
        IFilterContainer filterContainer = listRules[0]?.GetContainer();
        IFilterContainer filterGroup = new Filter_Group();
        if (filterContainer == null) return;

        Filter_Element filter;
        int i = 0, iMax = 0;

        for (; i < listRules.Count; i++)
        {
          filter = listRules[i] as Filter_Element;
          if (i == 0)
          {
            // The first row's position is read before anything is removed, so the new group takes
            // the place of the first selected row; later rows follow it in selection order.
            iMax = filterContainer.Filters.IndexOf(filter);
          }
          filterContainer.Filters.Remove(filter);
          filterGroup.Filters.Add(filter);
        }
        filterContainer.Filters.Insert(iMax, filterGroup as Filter_Element);
      }
      _filterRoot.UpdateIndices();
    }

    /// <summary>
    /// The ActionCanGroupCreate
    /// </summary>
    /// <param name="objParam">The <see cref="object"/></param>
    /// <returns>The <see cref="bool"/></returns>
    private bool ActionCanGroupCreate(object objParam)
    {
      return _viewFilter.FirstSelectedEntry()?.Filter is IFilter;
    }

    /// <summary>
    /// The ActionGroupExtract
    /// </summary>
    /// <param name="objParams">The <see cref="object"/></param>
    private void ActionGroupExtract(object objParams)
    {
      List<IFilterElement> listRules = _viewFilter.GetSelectedItems().ToList();
      if (listRules.Count > 0)
      {
        IFilterContainer filterGroup = listRules[0]?.GetContainer();
        IFilterContainer filterContainer = filterGroup?.GetContainer();
        if ((filterGroup == null) || (filterContainer == null)) return;

        Filter_Element filter;
        // Extracted rows are inserted at the group's own index, in turn, so they land just above
        // the group in their original order.
        int i = 0, iIndex = filterContainer.Filters.IndexOf(filterGroup as Filter_Element);

        for (; i < listRules.Count; i++)
        {
          filter = listRules[i] as Filter_Element;
          filterGroup.Filters.Remove(filter);
          filterContainer.Filters.Insert(iIndex, filter);
          iIndex++;
        }

        // A group left empty by the extraction is removed from its parent.
        if (filterGroup.Filters.Count == 0)
        {
          filterContainer.Filters.Remove(filterGroup as Filter_Element);
        }
      }
      _filterRoot.UpdateIndices();
    }

    /// <summary>
    /// The ActionCanGroupExtract
    /// </summary>
    /// <param name="objParam">The <see cref="object"/></param>
    /// <returns>The <see cref="bool"/></returns>
    private bool ActionCanGroupExtract(object objParam)
    {
      if (_viewFilter.FirstSelectedEntry()?.Filter is IFilter filter)
      {
        // Depth 0 means the row sits directly under the root and has no group to leave.
        return filter.Depth > 0;
      }
      return false;
    }



    /// <summary>
    /// The ActionGroupMerge
    /// </summary>
    /// <param name="objParams">The <see cref="object"/></param>
    private void ActionGroupMerge(object objParams)
    {
    }

    /// <summary>
    /// The ActionCanGroupMerge
    /// </summary>
    /// <param name="objParam">The <see cref="object"/></param>
    /// <returns>The <see cref="bool"/></returns>
    private bool ActionCanGroupMerge(object objParam)
    {
      return false;
    }

    #endregion [ Actions ]

    /// <summary>
    /// The _observableSource_ColumnChange
    /// </summary>
    /// <param name="sender">The <see cref="IColumnCollection"/></param>
    /// <param name="args">The <see cref="WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events.ColumnChangeEventArgs"/></param>
    private void _observableSource_ColumnChange(IColumnCollection sender, WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events.ColumnChangeEventArgs args)
    {
      // While held, every change kind only marks a pending cleanup and returns, and the source
      // list is refreshed on release.
      if (_holdUpdates)
      {
        _delayedReset = true;
        return;
      }

      switch (args.Change)
      {
        case ColumnChangeType.HeaderChange:
          // A rename changes no filter, so only rows using that column are told to redraw their
          // text.
          foreach (FilterViewItem filt in _viewFilter.Where(filt => filt.Filter.HasColumn(sender[args.Index])))
          {
            filt.FireChanged();
          }
          break;
        case ColumnChangeType.PropertyChange:
          break;
        case ColumnChangeType.Removed:
          // Conditions whose column no longer exists in the source are removed from anywhere in
          // the tree.
          Filter_Clean();
          break;
        case ColumnChangeType.Cleared:
          break;
        case ColumnChangeType.Sorted:
          break;
        case ColumnChangeType.UpdatedAll:
          // After a full reload the view is emptied, conditions on missing columns removed, and
          // the adaptor rebuilds the rows from the cleaned tree.
          _viewFilter.Clear();
          Filter_Clean();
          _viewAdaptor?.Refresh();
          break;
      }
      this.RefreshSourceColumnList();
    }


    /// <summary>
    /// The _viewFilter_SelectionChanged
    /// </summary>
    /// <param name="sender">The <see cref="BoundItemCollectionSync{Guid, IFilterElement, FilterViewItem}"/></param>
    /// <param name="args">The <see cref="BoundSelectChangeSyncEventArgs{Guid, IFilterElement}"/></param>
    private void _viewFilter_SelectionChanged(BoundItemCollectionSync<Guid, IFilterElement, FilterViewItem> sender, BoundSelectChangeSyncEventArgs<Guid, IFilterElement> args)
    {
      // Selection is kept to one parent: picking a group selects only that group, and picking a
      // condition deselects rows with another parent. The move and group actions rely on this.
      if ((args.Item != null) && args.Item.IsSelected)
      {
        // If the selected item is a group, select only the group.
        if (args.Item.Model is IFilterContainer)
        {
          _viewFilter.SetSelectedItems(item => item == args.Item.Model);
        }
        else
        {
          // Deselect Items Outside of the parent group
          IFilterContainer filterGroup = args.Item.Model?.GetContainer();
          _viewFilter.UpdateSelectedItems(item => item.Parent != filterGroup, false);
        }
      }
    }




    /// <summary>
    /// The FindContainer
    /// </summary>
    /// <param name="viewItem">The <see cref="FilterViewItem"/></param>
    /// <returns>The <see cref="IFilterContainer"/></returns>
    private IFilterContainer FindContainer(FilterViewItem viewItem)
    {
      IFilterContainer filterContainer = viewItem?.Filter as IFilterContainer;
      if (filterContainer != null)
      {
        return filterContainer;
      }
      else
      {
        filterContainer = viewItem?.Filter?.GetContainer();
        // A row under no container, or no row at all, falls back to the root.
        return filterContainer ?? _filterRoot;
      }
    }

    /// <summary>
    /// The GetPreviousContainer
    /// </summary>
    /// <param name="index">The <see cref="int"/></param>
    /// <returns>The <see cref="Filter_Group"/></returns>
    private Filter_Group GetPreviousContainer(int index)
    {
      if (index > 0)
      {
        index--;
        // Only the row directly above is checked; its container is returned even when that row is
        // itself a group.
        return _viewFilter[index].Filter.GetContainer() as Filter_Group;
      }
      return null;
    }

    /// <summary>
    /// The GetNextContainer
    /// </summary>
    /// <param name="index">The <see cref="int"/></param>
    /// <returns>The <see cref="Filter_Group"/></returns>
    private Filter_Group GetNextContainer(int index)
    {
      if (index < _viewFilter.Count - 1)
      {
        index++;
        FilterViewItem viewItem = _viewFilter[index];
        // The row below counts as the next group when it is a group itself, otherwise its
        // container is used.
        if (viewItem.Filter is Filter_Group group) return group;
        return viewItem.Filter.GetContainer() as Filter_Group;
      }
      return null;
    }




    /// <summary>
    /// The RefreshSourceColumnList
    /// </summary>
    private void RefreshSourceColumnList()
    {
      // save selection
      HashSet<uint> setSelected = new HashSet<uint>(this._viewColumnSource.GetSelectedItems().Select((Column item) => item.ID));

      // Load new Items
      this._viewColumnSource.Load(this._FilteredList());
      // The selection is restored by column ID, so columns hidden by the search lose their
      // selection and ones still shown keep it.
      this._viewColumnSource.SetSelectedItems(item => setSelected.Contains(item.ID));
    }

    /// <summary>
    /// The _FilteredList
    /// </summary>
    /// <returns>The <see cref="IEnumerable{Column}"/></returns>
    private IEnumerable<Column> _FilteredList()
    {
      int Index = 0;
      // The search text is made into an open wildcard, and names are matched with the true flag,
      // against the live collection on each pass, so a null source gives no rows.
      string wildCard = _searchText.MakeOpenWildcard();
      while (_columnsSource != null && Index < _columnsSource.Count)
      {
        if (_columnsSource[Index].Name.IsWildcardMatch(wildCard, true))
        {
          yield return _columnsSource[Index];
        }
        Index++;
      }
    }

    /// <summary>
    /// The Filter_Clean
    /// </summary>
    private void Filter_Clean()
    {
      // A set makes each lookup cheap when many conditions are checked; only column conditions are
      // checked, and groups are never removed by it.
      HashSet<Column> setColumns = new HashSet<Column>(this._columnsSource);
      this._filterRoot?.RemoveAll((filt) => this.Filter_HasMissingColumn(setColumns, filt));
    }

    /// <summary>
    /// The Filter_HasMissingColumn
    /// </summary>
    /// <param name="setColumns">The <see cref="HashSet{Column}"/></param>
    /// <param name="filter_Element">The <see cref="Filter_Element"/></param>
    /// <returns>The <see cref="bool"/></returns>
    private bool Filter_HasMissingColumn(HashSet<Column> setColumns, Filter_Element filter_Element)
    {
      return filter_Element is Filter_Column_Base filtElement && !setColumns.Contains(filtElement.Column);
    }




  }
}
