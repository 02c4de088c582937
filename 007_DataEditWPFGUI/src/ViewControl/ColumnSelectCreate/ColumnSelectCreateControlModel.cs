using System.Collections.Generic;
using System.Linq;
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewControl.ColumnSelectCreate.Model;
using WelmeLio.Core.Common;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataEdit.WPFGUI.ViewControl.ColumnSelectCreate
{
    /// <summary>
    /// ViewModel for the <see cref="ColumnSelectCreateControl"/> UserControl. Manages a <see cref="DataEdit.WPFGUI.Model.ColumnItemCollection">ColumnItemCollection</see>
    /// which represents the Source <see cref="WelmeLio.Core.TextTable.Storage.TextStoreEditable.Column">Columns</see> and a
    /// <see cref="ColumnCreateItemCollection"/> which presents the Selected <see cref="ColumnCreateItem">Items</see>.
    /// <para>Each Selected item either refers to a Source Column through its
    /// <see cref="DataEdit.WPFGUI.ViewControl.ColumnSelectCreate.Model.ColumnCreateItem.CreateColumn">CreateColumn</see> property or is a 'New' item.</para>
    /// </summary>
    /// <remarks>
    /// <para>Provides the <see cref="CommandAddColumn">AddColumn</see>, <see cref="CommandRemoveColumn">RemoveColumn</see>, <see cref="CommandMoveUp">MoveUp</see>
    /// and <see cref="CommandMoveDown">MoveDown</see> <see cref="RelayCommand">Commands</see> to manage the Selected item list.</para>
    /// <para>Commands implement <see cref="ActionCanAddColumn">CanExecute</see> limiters to prevent invalid execution conditions.</para>
    /// <para>The 'Selected' Column List is a <see cref="WelmeLio.Core.MVVM.ViewModelList.Embellisher.BoundItemCollectionSelect">Select</see> List.</para>
    /// <para>The list holds <see cref="WelmeLio.Core.MVVM.ViewModel.BoundTypes.ItemSelect">ItemSelect</see> wrappers of <see cref="ColumnCreateItem">Items</see>.</para>
    /// </remarks>
    public class ColumnSelectCreateControlModel : NotificationObject
    {
        private IColumnCollection _columnsSource;

        private bool _holdUpdates;
        private bool _delayedReset;

        private string _sourceTitle = "Source Columns";
        private string _selectedTitle = "Selected Columns";

        private readonly ColumnItemCollection _viewColumnSource = null;
        private readonly ColumnCreateItemCollection _viewColumnSelected = null;
        private readonly List<ListEntry<TextType>> _columnTypes = null;

        private RelayCommand _relayCmdAddColumn = null;
        private RelayCommand _relayCmdRemoveColumn = null;
        private RelayCommand _relayCmdMoveUp = null;
        private RelayCommand _relayCmdMoveDown = null;

        /// <summary>Default Constructor.</summary>
        public ColumnSelectCreateControlModel()
        {
            _viewColumnSource = new ColumnItemCollection(true);
            _viewColumnSelected = new ColumnCreateItemCollection(rule => (new ItemSelect<ColumnCreateItem>(rule)));
            _columnTypes = Enum<TextType>.GetDisplayList().ToList();
        }

        /// <summary>Gets or sets the Source Columns.</summary>
        public IColumnCollection SourceColumns
        {
            get
            {
                return (_columnsSource);
            }
            set
            {
                // Equal or repeated assignments are ignored, so the handler is never attached
                // twice to the same source.
                if (object.Equals(_columnsSource, value) == false)
                {
                    // The old source is unhooked and the selected list cleared before switching,
                    // because selected items refer to columns of the old source and would be stale
                    // under the new one.
                    if (_columnsSource != null)
                    {//reset all bindings
                        _columnsSource.ColumnChange -= _observableSource_ColumnChange;
                        // Cleared before the source view is detached, so no selected item still
                        // points at a column the view no longer shows.
                        _viewColumnSelected.Clear();
                        _viewColumnSource.SourceColumns = null;
                    }
                    // A null value leaves the control with no source and an empty selected list.
                    _columnsSource = value;
                    if (_columnsSource != null)
                    {
                        _viewColumnSource.SourceColumns = _columnsSource;
                        // The handler is attached last, after the source view is bound, so a
                        // change event never arrives before the view holds the new columns.
                        _columnsSource.ColumnChange += _observableSource_ColumnChange;
                    }
                }
            }
        }

        /// <summary>Source Columns Title.</summary>
        public string SourceTitle
        {
            get
            {
                return (_sourceTitle);
            }
            set
            {
                SetAndNotify(ref _sourceTitle, value);
            }
        }

        /// <summary>Selected Columns Title.</summary>
        public string SelectedTitle
        {
            get
            {
                return (_selectedTitle);
            }
            set
            {
                SetAndNotify(ref _selectedTitle, value);
            }
        }

        /// <summary>Gets or sets a value indicating whether a 'new' Column will be created at the start (true) rather than the end (false).</summary>
        public bool FirstOverFlow
        {
            get { return (_viewColumnSelected.FirstOverFlow); }
            set { _viewColumnSelected.FirstOverFlow = value; }
        }

        /// <summary>Gets a value indicating whether Updates are on hold.</summary>
        public bool UpdatesHeld
        {
            get
            {
                return (_holdUpdates);
            }
        }

        /// <summary>Holds Updates so that a batch of changes can be made.</summary>
        /// <returns>true if the Updates are now on hold; otherwise false.</returns>
        public bool UpdatesHold()
        {
            // Holds do not nest: a second hold returns false and the first release ends the batch.
            if (_holdUpdates == true) return (false);
            _viewColumnSource.UpdatesHold();
            _holdUpdates = true;
            // Any reset noted before this hold is dropped; only source changes made during this
            // hold count.
            _delayedReset = false;
            return (true);
        }

        /// <summary>Releases any Update holds.</summary>
        /// <returns>true if a delayed reset was processed; otherwise false.</returns>
        public bool UpdatesRelease()
        {
            // Calling release without a hold does nothing and returns false.
            if (_holdUpdates == false) return (false);
            _viewColumnSource.UpdatesRelease();
            _holdUpdates = false;

            // Source changes during the hold were not applied one by one, so the selected list is
            // cleared once instead, because the held changes may have left its items out of step
            // with the source.
            if (_delayedReset == true)
            {//process the reset
                _delayedReset = false;
                _viewColumnSelected.Clear();
                return (true);
            }
            return (false);
        }

        /// <summary>Gets the ViewColumnsSource which represents the Source <see cref="WelmeLio.Core.TextTable.Storage.TextStoreEditable.Column">Columns</see>.</summary>
        public ColumnItemCollection ViewColumnsSource
        {
            get
            {
                return (_viewColumnSource);
            }
        }

        /// <summary>Gets the ViewColumnsSelected which contains the Selected <see cref="ColumnCreateItem">Items</see>.</summary>
        public ColumnCreateItemCollection ViewColumnsSelected
        {
            get
            {
                return (_viewColumnSelected);
            }
        }

        /// <summary>Gets the string representation of the Column Types.</summary>
        public IEnumerable<ListEntry<TextType>> ColumnTypes
        {
            get { return (_columnTypes); }
        }

        /// <summary>Gets the <see cref="CommandAddColumn"/> <see cref="ICommand"/>.</summary>
        /// <remarks>
        /// <para>If the <see cref="DataEdit.WPFGUI.Model.ColumnItem.IsSelected">SourceColumnDesc.IsSelected</see> is true and the
        /// parameter type is 'column' then the column will be added to the <see cref="ColumnCreateItem">ViewColumnsSelected.</see> collection.</para>
        /// <para>If parameter type is 'new' then the a new Default Column item will be added.</para>
        /// </remarks>
        public RelayCommand CommandAddColumn
        {
            get
            {
                // Commands are created lazily on first access and then reused, so bindings always
                // see the same instance.
                return (_relayCmdAddColumn ??
                    (_relayCmdAddColumn = new RelayCommand(ActionAddColumn, ActionCanAddColumn)));
            }
        }

        /// <summary>Gets the <see cref="CommandRemoveColumn"/> <see cref="ICommand"/>.</summary>
        /// <remarks>
        /// <para>If the <see cref="ColumnCreateItem.IsSelected">SelectedColumnDesc.IsSelected</see>
        /// of the selection is true then the Column or New Item will be removed from the
        /// <see cref="ColumnCreateItem">ViewColumnsSelected.</see> collection.</para>
        /// </remarks>
        public RelayCommand CommandRemoveColumn
        {
            get
            {
                return (_relayCmdRemoveColumn ??
                    (_relayCmdRemoveColumn = new RelayCommand(ActionRemoveColumn, ActionCanRemoveColumn)));
            }
        }

        /// <summary>Gets the <see cref="CommandMoveUp"/> <see cref="ICommand"/>.</summary>
        /// <remarks>
        /// <para>If the <see cref="ColumnCreateItem.IsSelected">SelectedColumnDesc.IsSelected</see>
        /// of the selection is true then the Column or New Item will be moved up in the
        /// <see cref="ColumnCreateItem">ViewColumnsSelected.</see> collection.</para>
        /// </remarks>
        public RelayCommand CommandMoveUp
        {
            get
            {
                return (_relayCmdMoveUp ??
                   (_relayCmdMoveUp = new RelayCommand(ActionMoveUp, ActionCanMoveUp)));
            }
        }

        /// <summary>Gets the <see cref="CommandMoveDown"/> <see cref="ICommand"/>.</summary>
        /// <remarks>
        /// <para>If the <see cref="ColumnCreateItem.IsSelected">SelectedColumnDesc.IsSelected</see>
        /// of the selection is true then the Column or New Item will be moved down in the
        /// <see cref="ColumnCreateItem">ViewColumnsSelected.</see> collection.</para>
        /// </remarks>
        public RelayCommand CommandMoveDown
        {
            get
            {
                return (_relayCmdMoveDown ??
                   (_relayCmdMoveDown = new RelayCommand(ActionMoveDown, ActionCanMoveDown)));
            }
        }

        /// <summary>Gets Add Column or Add New Action.</summary>
        /// <param name="objParam">Normally a string Command Parameter, one of either 'column' or 'new'.</param>
        private void ActionAddColumn(object objParam)
        {
            // A missing or unknown parameter becomes an empty string, which matches no case and
            // adds nothing.
            string strParam = objParam.GetParameter(string.Empty);
            // The selection is copied to a list first, because adding items and setting their
            // selection can change the source selection while it is being read.
            var enumSelected = _viewColumnSource.GetSelectedItems().ToList();
            switch (strParam)
            {
                case "column":
                    // Events are held so a multi-column add raises one batch of notifications; the
                    // hold must always be released after the loop.
                    _viewColumnSelected.HoldEvents();
                    foreach (var column in enumSelected)
                    {
                        // Columns already in the list are skipped by AddColumn, yet they are still
                        // marked selected on the next line.
                        _viewColumnSelected.AddColumn(column);
                        _viewColumnSelected[column].IsSelected = true;
                    }
                    _viewColumnSelected.ReleaseEvents();
                    break;
                case "new":
                    _viewColumnSelected.AddNew();
                    break;
            }
        }

        /// <summary>Gets ViewModel CanAddColumn.</summary>
        /// <param name="objParam">Normally a string Command Parameter, used by <see cref="ActionAddColumn"/>.</param>
        /// <returns>true if Add valid; otherwise false.</returns>
        /// <remarks><para>Uses the parameter to determine which control.</para></remarks>
        private bool ActionCanAddColumn(object objParam)
        {
            string strParam = objParam.GetParameter(string.Empty);
            switch (strParam)
            {
                case "column":
                    return (_viewColumnSource.SelectedCount > 0);
                // Adding a new item needs no source selection, so it is always allowed.
                case "new":// Default Column item
                    return (true);
            }
            // Any parameter other than 'column' or 'new' disables the command.
            return (false);
        }

        /// <summary>Gets Remove Action.</summary>
        /// <param name="objParam">Not used.</param>
        private void ActionRemoveColumn(object objParam)
        {
            // Copied to a list because removing items changes the selected set being enumerated.
            var enumSelected = _viewColumnSelected.GetSelectedItems().ToList();
            _viewColumnSelected.HoldEvents();
            foreach (var column in enumSelected)
            {
                _viewColumnSelected.Remove(column);
                // 'New' items have no source column, so only column items reselect their source
                // entry, letting the user see what returned.
                if (column.CreateColumn != null)
                {
                    _viewColumnSource[column.CreateColumn].IsSelected = true;
                }
            }
            _viewColumnSelected.ReleaseEvents();
        }

        /// <summary>Gets ViewModel CanRemove.</summary>
        /// <param name="objParam">Not used.</param>
        /// <returns>true if CanExecute (has Items) valid; otherwise false.</returns>
        private bool ActionCanRemoveColumn(object objParam)
        {
            return (_viewColumnSelected.SelectedCount > 0);
        }

        /// <summary>Gets MoveUp Action.</summary>
        /// <param name="objParam">Not used.</param>
        private void ActionMoveUp(object objParam)
        {
            _viewColumnSelected.HoldEvents();
            _viewColumnSelected.SelectionMoveUp();
            _viewColumnSelected.ReleaseEvents();
        }

        /// <summary>Gets ViewModel CanMoveUp.</summary>
        /// <param name="objParam">Not used.</param>
        /// <returns>true if CanExecute (has Items) valid; otherwise false.</returns>
        private bool ActionCanMoveUp(object objParam)
        {
            return (_viewColumnSelected.SelectionCanMoveUp());
        }

        /// <summary>Gets MoveDown Action.</summary>
        /// <param name="objParam">Not used.</param>
        private void ActionMoveDown(object objParam)
        {
            _viewColumnSelected.HoldEvents();
            _viewColumnSelected.SelectionMoveDown();
            _viewColumnSelected.ReleaseEvents();
        }

        /// <summary>Gets ViewModel CanMoveDown.</summary>
        /// <param name="objParam">Not used.</param>
        /// <returns>true if CanExecute (has Items) valid; otherwise false.</returns>
        private bool ActionCanMoveDown(object objParam)
        {
            return (_viewColumnSelected.SelectionCanMoveDown());
        }

        // if the TextStore Source is changed we should check the Selected
        private void _observableSource_ColumnChange(IColumnCollection sender, ColumnChangeEventArgs args)
        {
            // While updates are held, every change type just marks a reset, which is applied in
            // UpdatesRelease.
            if (_holdUpdates == true)
            {
                _delayedReset = true;
                return;
            }
            switch (args.Change)
            {
                case ColumnChangeType.PropertyChanged:
                    // Matched by column ID rather than reference; 'New' items are skipped first
                    // because their CreateColumn is null.
                    _viewColumnSelected.Find(col => (((bool)col.IsNew == false) && (col.CreateColumn.ID == sender[args.Index].ID)))?.FireChanged();
                    break;
                case ColumnChangeType.Removing:
                    // sender holds the columns as they stood before the removal, so sender[args.Index]
                    // returns the departing column.
                    _viewColumnSelected.Remove(sender[args.Index]);
                    break;
                case ColumnChangeType.Reset:
                    _viewColumnSelected.Clear();
                    break;
                // These changes need no action: added columns are not selected yet, and Clearing
                // is followed by a Reset which clears the list.
                case ColumnChangeType.Clearing:
                case ColumnChangeType.Inserting:
                case ColumnChangeType.Inserted:
                case ColumnChangeType.Adding:
                    break;
            }
        }
    }
}
