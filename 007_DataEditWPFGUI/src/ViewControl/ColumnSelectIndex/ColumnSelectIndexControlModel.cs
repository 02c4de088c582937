/*
 * View model for choosing columns from a source column collection into an ordered list of index
 * entries, which are either existing columns or new named columns with start and end positions.
 * Setting SourceColumns feeds the source view and subscribes to the source's ColumnChange event,
 * so source edits refresh, drop or clear the matching entries. UpdatesHold and UpdatesRelease
 * bracket bulk work on the source: while held, any column change only records that a reset is due,
 * and release then clears the selected list once. The commands add, remove and reorder entries,
 * wrapping each batch in HoldEvents/ReleaseEvents on the selected collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelmeLio.Core.Common;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModelList;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewControl.ColumnSelectIndex.Model;
using static WelmeLio.Core.MVVM.Extensions.ParameterExtensions;

namespace DataEdit.WPFGUI.ViewControl.ColumnSelectIndex
{
	public class ColumnSelectIndexControlModel : NotificationObject
	{
		#region Members
		private string _sourceTitle = @"Source Columns";
		private string _selectedTitle = @"Selected Columns";
		private IColumnCollection _columnsSource = default;

		/// <summary>
		/// Set between UpdatesHold and UpdatesRelease; while true, column changes are deferred into
		/// _delayedReset.
		/// </summary>
		private bool _holdUpdates = false;
		private bool _delayedReset = false;

		private readonly ColumnItemCollection _viewColumnSource;
		private readonly ColumnIndexItemCollection _viewColumnSelected;

		/// <summary>
		/// Built once from the TextType display list and exposed read-only through ColumnTypes.
		/// </summary>
		private readonly List<ListEntry<TextType>> _columnTypes;
		#endregion

		#region Public Constructors
		public ColumnSelectIndexControlModel()
		{
			_viewColumnSource = new ColumnItemCollection(true);
			// Factory that wraps each ColumnIndexItem in the ItemSelect used as its selectable
			// view entry.
			_viewColumnSelected = new ColumnIndexItemCollection((rule) => new WelmeLio.Core.MVVM.ViewModel.BoundTypes.ItemSelect<ColumnIndexItem>(rule));

			_columnTypes = Enum<TextType>.GetDisplayList().ToList();
		}
		#endregion

		#region Public Properties
		public IColumnCollection SourceColumns
		{
			get => _columnsSource;
			set
			{
				// Assigning the same instance does nothing, so the ColumnChange handler is never
				// attached twice.
				if (!Equals(_columnsSource, value))
				{
					// The old source is detached first: its handler is removed and entries built
					// from its columns are cleared, since they would no longer match the new
					// source.
					if (_columnsSource != default)
					{
						this._columnsSource.ColumnChange -= _observableSource_ColumnChange;
						_viewColumnSelected.Clear();

						_viewColumnSource.SourceColumns = null;
					}

					_columnsSource = value;

					// A null value leaves the control detached, with both views empty of source
					// data.
					if (_columnsSource != null)
					{
						_viewColumnSource.SourceColumns = _columnsSource;
						this._columnsSource.ColumnChange += _observableSource_ColumnChange;
					}
				}
			}
		}

		public string SourceTitle
		{
			get => _sourceTitle;
			set => SetAndNotify(ref _sourceTitle, value);
		}

		public string SelectedTitle
		{
			get => _selectedTitle;
			set => SetAndNotify(ref _selectedTitle, value);
		}

		public bool UpdatesHeld => _holdUpdates;
		/// <summary>
		/// Holds are not counted; a second call returns false, so only the caller that got true
		/// should call UpdatesRelease.
		/// </summary>
		public bool UpdatesHold()
		{
			if (_holdUpdates) { return false; }

			_viewColumnSource.UpdatesHold();

			_holdUpdates = true;
			_delayedReset = false;

			return true;
		}

		/// <summary>
		/// Returns true only when a column change arrived during the hold and the selected list was
		/// therefore cleared here.
		/// </summary>
		public bool UpdatesRelease()
		{
			if (!_holdUpdates) { return false; }

			_viewColumnSource.UpdatesRelease();

			_holdUpdates = false;

			if (_delayedReset)
			{
				_delayedReset = false;

				_viewColumnSelected.Clear();

				return true;
			}

			return false;
		}

		public ColumnItemCollection ViewColumnsSource => _viewColumnSource;
		public ColumnIndexItemCollection ViewColumnsSelected => _viewColumnSelected;


		public IEnumerable<ListEntry<TextType>> ColumnTypes => _columnTypes;
		#endregion

		#region Command Base
		private RelayCommand _relayCmdAddColumn;
		public RelayCommand CommandAddColumn => _relayCmdAddColumn ?? (_relayCmdAddColumn = new RelayCommand((objParam) => ActionAddColumn(objParam), (objParam) => ActionCanAddColumn(objParam)));

		private RelayCommand _relayCmdRemoveColumn;
		public RelayCommand CommandRemoveColumn => _relayCmdRemoveColumn ?? (_relayCmdRemoveColumn = new RelayCommand((objParam) => ActionRemoveColumn(objParam), (objParam) => ActionCanRemoveColumn(objParam)));

		private RelayCommand _relayCmdMoveUp;
		public RelayCommand CommandMoveUp => _relayCmdMoveUp ?? (_relayCmdMoveUp = new RelayCommand((objParam) => ActionMoveUp(objParam), (objParam) => ActionCanMoveUp(objParam)));

		private RelayCommand _relayCmdMoveDown;
		public RelayCommand CommandMoveDown => _relayCmdMoveDown ?? (_relayCmdMoveDown = new RelayCommand((objParam) => ActionMoveDown(objParam), (objParam) => ActionCanMoveDown(objParam)));

		#endregion

		#region Command Actions
		private void ActionAddColumn(object objParam)
		{
			// "column" copies the selected source columns; "new" appends a blank new-column entry;
			// any other parameter does nothing.
			switch (objParam.GetParameter(string.Empty))
			{
				case @"column":
					{
						// The selection is copied to a list before the selected collection is
						// changed.
						var itmSelected = this._viewColumnSource.GetSelectedItems().ToList();

						_viewColumnSelected.HoldEvents();

						foreach (var objItem in itmSelected)
						{
							_viewColumnSelected.AddColumn(objItem);

							// AddColumn skips a column already present, but the indexer still
							// finds that existing entry, so it is selected too.
							_viewColumnSelected[objItem].IsSelected = true;
						}

						_viewColumnSelected.ReleaseEvents();
					}
					break;
				case @"new":
					this._viewColumnSelected.AddNew();
					break;
			}
		}

		private bool ActionCanAddColumn(object objParam)
		{
			// The "new" action is always enabled, and unknown parameters disable the command.
			switch (objParam.GetParameter(string.Empty))
			{
				case @"column":
					return this._viewColumnSource.SelectedCount > 0;
				case @"new":
					return true;
				default:
					return false;
			}
		}

		private void ActionRemoveColumn(object objParam)
		{
			var itmSelected = this._viewColumnSelected.GetSelectedItems().ToList();

			this._viewColumnSelected.HoldEvents();

			foreach (var itmRemove in itmSelected)
			{
				this._viewColumnSelected.Remove(itmRemove);

				// New-column entries have no source column to return to; for the others, the
				// source item is selected again so the removed column is highlighted on the source
				// side.
				if (itmRemove.CreateColumn != null)
				{
					this._viewColumnSource[itmRemove.CreateColumn].IsSelected = true;
				}
			}

			this._viewColumnSelected.ReleaseEvents();
		}

		private bool ActionCanRemoveColumn(object objParam) =>
			this._viewColumnSelected.SelectedCount > 0;

		private void ActionMoveUp(object objParam)
		{
			this._viewColumnSelected.HoldEvents();

			this._viewColumnSelected.SelectionMoveUp();

			this._viewColumnSelected.ReleaseEvents();
		}

		private bool ActionCanMoveUp(object objParam) =>
			this._viewColumnSelected.SelectionCanMoveUp();

		private void ActionMoveDown(object objParam)
		{
			this._viewColumnSelected.HoldEvents();

			this._viewColumnSelected.SelectionMoveDown();

			this._viewColumnSelected.ReleaseEvents();
		}

		private bool ActionCanMoveDown(object objParam) =>
			this._viewColumnSelected.SelectionCanMoveDown();
		#endregion

		/// <summary>
		/// Keeps the selected entries consistent with edits to the source column collection.
		/// </summary>
		private void _observableSource_ColumnChange(IColumnCollection sender, ColumnChangeEventArgs args)
		{
			// During a hold, the details of the change are dropped and only a full reset is
			// recorded.
			if (_holdUpdates)
			{
				_delayedReset = true;
				return;
			}

			switch (args.Change)
			{
				case ColumnChangeType.Modified:
					// The IsNew test comes first, so new entries, whose CreateColumn is null, are
					// skipped before ID is read; the match only refreshes that entry's
					// DisplayName.
					this._viewColumnSelected.Find(col => !(bool)col.IsNew && col.CreateColumn.ID == sender[args.Index].ID)?.FireChanged();
					break;
				case ColumnChangeType.Remove:
					this._viewColumnSelected.Remove(sender[args.Index]);
					break;
				case ColumnChangeType.Reset:
					this.ViewColumnsSelected.Clear();
					break;
			}
		}
	}
}
