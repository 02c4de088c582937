/*
 * Edits rows of a document's data view in one or more row editors (RowNavigate items), each
 * holding a copy of one row's cell values. Setting Parameters loads column headers and the
 * read-only state, and makes sure there is at least one editor, which becomes the current one. The
 * editors read and write through _LoadRow and _SaveRow. _SaveRow sends a commit action to the
 * document and sets _inUpdate meanwhile, so action messages raised by that commit are ignored
 * here. Mediator messages about document, view, selection and action changes save pending edits
 * before a change and reload columns and editors after it. _rowChanged caches whether the current
 * editor differs from the view and is cleared whenever a cell or the current editor changes.
 */
using CellPlacement = DataEdit.Engine.Actions.Constant.Activity.CellPlacement;
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Input;
using DataApp.Shared.Engine.ExchangeEdit.Helper;
using DataEdit.Engine.Actions.Direct.Auto;
using DataEdit.Engine.Actions.Direct.EditRow;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.Messages.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.PagePerRow.Model;
using DataEdit.WPFGUI.ViewWindow.PagePerRow.Params;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.ApplicationCore.WPF.Windows;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;


namespace DataEdit.WPFGUI.ViewWindow.PagePerRow
{
	public class WindowPagePerRowModel : BaseWindowViewModel
	{


		#region Public members

		// Constructor
		//
		public WindowPagePerRowModel()
		{
			// The header collection is built from a factory that wraps each column item in a
			// ColumnHeader. The row collection receives this model. The CollectionChanged
			// subscription lets editors be loaded when they are added and the current editor be
			// cleared when it is removed.
			_columnsEdit = new ColumnHeaderCollection(t => { return new ColumnHeader(t); });
			_rowsEdit = new RowNavigateCollection(this);
			_rowsEdit.CollectionChanged += _rowsEdit_CollectionChanged;
		}

		protected override void DisposeObject()
		{
			// The handler is detached before Parameters is set to null, so clearing the editors
			// does not call back into this model while it is being disposed.
			_rowsEdit.CollectionChanged -= _rowsEdit_CollectionChanged;
			if (_columnsEdit != null)
			{
				_columnsEdit = null;
			}
			// When parameters were set, this goes through the setter, which clears the headers and
			// the row editors (Rows_CheckCapacity clears them when there are no parameters).
			Parameters = null;
			base.DisposeObject();
		}

		protected override void OnPresenterChanging()
		{
			// Runs before the presenter is replaced, so the handlers come off the mediator that is
			// reachable now and are not left registered when the new presenter's handlers are
			// added.
			if (Presenter != null)
			{
				ParentMediator?.UnRegister(this);
			}
			base.OnPresenterChanging();
		}

		protected override void OnPresenterChanged()
		{
			if (Presenter != null)
			{
				// Each of the four handlers returns false and does nothing while no parameters are
				// set.
				ParentMediator?.Register<MsgDocumentChange>(this, DocumentChanged_Handler);
				ParentMediator?.Register<MsgDataViewChange>(this, DataViewChanged_Handler);
				ParentMediator?.Register<MsgSelectionChange>(this, SelectionChanged_Handler);
				ParentMediator?.Register<MsgActionExecution>(this, ActionExecution_Handler);
			}
			base.OnPresenterChanged();
		}

		// Properties
		//
		public string InstanceTitle
		{
			get { return _strInstanceTitle; }
			set { this.SetAndNotify(ref _strInstanceTitle, value, "InstanceTitle"); }
		}
		private string _strInstanceTitle = "Edit Data Row";

		public PagePerRowParams Parameters
		{
			get { return _pagePerRowParams; }
			set
			{
				// While _inStartup is true, _ShowRow returns at once, so loading the editors does
				// not move the grid selection. The old headers are cleared before the new
				// parameters replace them. Rows_CheckCapacity creates the first editor if needed,
				// and Rows_CheckSelected then makes it current.
				if (!Equals(_pagePerRowParams, value))
				{
					_inStartup = true;
					if (_pagePerRowParams != null)
					{
						_columnsEdit?.Clear();
					}
					//
					_pagePerRowParams = value;
					_pagePerRowParams?.LoadGestures();
					_UpdateReadOnly();
					if (_pagePerRowParams != null)
					{
						Columns_Load();
					}
					Rows_CheckCapacity();
					Rows_CheckSelected();
					//
					Schema_UpdateTitle();
					this.RaisePropertyChanged("ViewColumns");
					_inStartup = false;
					// The row number is assigned only after _inStartup is cleared, so _ShowRow is
					// no longer skipped at that point.
					if (RowCurrent != null)
					{
						RowCurrent._RowNumber = _pagePerRowParams?.RowNumber;
					}
				}
			}
		}
		PagePerRowParams _pagePerRowParams;

		public bool ReadOnly
		{
			get { return _readOnly; }
			private set { this.SetAndNotify(ref _readOnly, value, "ReadOnly"); }
		}
		private bool _readOnly;

		internal View ViewEdit
		{
			get { return _pagePerRowParams?.ViewEdit; }
		}

		public ColumnHeaderCollection ViewColumns
		{
			get { return _columnsEdit; }
		}
		private ColumnHeaderCollection _columnsEdit;
		/// <summary>
		/// Holds the Columns.ChangeCount seen by the last Columns_Load. -1 means no columns have
		/// been loaded yet.
		/// </summary>
		private int _lastColumVersion = -1;

		public RowNavigateCollection EditRows
		{
			get { return _rowsEdit; }
		}
		readonly RowNavigateCollection _rowsEdit;

		public RowNavigate RowCurrent
		{
			get { return _rowCurrent; }
			set
			{
				// The outgoing editor is saved before the switch so its pending edits reach the
				// document. _rowChanged is reset because the cached value described the old
				// editor.
				if (!Equals(_rowCurrent, value))
				{
					if (_rowCurrent != null)
					{
						_rowCurrent.SaveRow();
					}
					_rowCurrent = value;
					_rowChanged = null;
					_rowsEdit.FireCurrentChanged();
					this.RaisePropertyChanged("RowCurrent");
				}
			}
		}
		private RowNavigate _rowCurrent;

		public int RowCount
		{
			get { return _rowsEdit.Count; }
		}

		#endregion


		#region IMainDialog<string> Members

		/// <summary>
		/// Returns true only for the exact string "save". Any other parameter, including null,
		/// gives false.
		/// </summary>
		public bool? CompleteOperation(string parameter)
		{
			if (parameter == "save")
			{
				return true;
			}
			return false;
		}

		public bool CanCompleteOperation(string parameter)
		{
			return true;
		}
		#endregion


		#region IConfirmClose

		/// <summary>
		/// Saves every editor, not only the current one. _SaveRow skips non-current editors whose
		/// cells still match the view. The method always returns true.
		/// </summary>
		public bool ConfirmClose()
		{
			bool dataSaved = true;

			//
			//	Save the edit cell values into the document
			//
			foreach (RowNavigate rowMove in _rowsEdit)
			{
				rowMove.SaveRow();
			}
			return dataSaved;
		}
		#endregion


		#region Commands

		public RelayCommand CommandRowsAdd
		{
			get { return _relayCmdRowsAdd ?? (_relayCmdRowsAdd = new RelayCommand(ActionRowsAdd, ActionCanRowsAdd)); }
		}
		private RelayCommand _relayCmdRowsAdd;

		public ICommand CommandRowsDuplicate
		{
			get { return _relayCmdRowsDuplicate ?? (_relayCmdRowsDuplicate = new RelayCommand(ActionRowsDuplicate, ActionCanRowsDuplicate)); }
		}
		private RelayCommand _relayCmdRowsDuplicate;

		public ICommand CommandRowsDelete
		{
			get { return _relayCmdRowsDelete ?? (_relayCmdRowsDelete = new RelayCommand(ActionRowsDelete, ActionCanRowsDelete)); }
		}
		private RelayCommand _relayCmdRowsDelete;


		public ICommand CommandCopy
		{
			get { return _relayCmdCopy ?? (_relayCmdCopy = new RelayCommand(ActionCopy, ActionCanCopy)); }
		}
		private RelayCommand _relayCmdCopy;

		public ICommand CommandCopyHTML
		{
			get { return _relayCmdCopyHTML ?? (_relayCmdCopyHTML = new RelayCommand(ActionCopyHTML, ActionCanCopyHTML)); }
		}
		private RelayCommand _relayCmdCopyHTML;


		public ICommand CommandEditorAdd
		{
			get { return _relayCmdEditorAdd ?? (_relayCmdEditorAdd = new RelayCommand(ActionEditorAdd, ActionCanEditorAdd)); }
		}
		private RelayCommand _relayCmdEditorAdd;

		public ICommand CommandEditorRemove
		{
			get { return _relayCmdEditorRemove ?? (_relayCmdEditorRemove = new RelayCommand(ActionEditorRemove, ActionCanEditorRemove)); }
		}
		private RelayCommand _relayCmdEditorRemove;

		public ICommand CommandEditorMove
		{
			get { return _relayCmdEditorMove ?? (_relayCmdEditorMove = new RelayCommand(ActionEditorMove, ActionCanEditorMove)); }
		}
		private RelayCommand _relayCmdEditorMove;

		public ICommand CommandResetEdit
		{
			get { return _relayCmdResetEdit ?? (_relayCmdResetEdit = new RelayCommand(ActionResetEdit, ActionCanResetEdit)); }
		}
		private RelayCommand _relayCmdResetEdit;

		public ICommand CommandSaveEdit
		{
			get { return _relayCmdSaveEdit ?? (_relayCmdSaveEdit = new RelayCommand(ActionSaveEdit, ActionCanSaveEdit)); }
		}
		private RelayCommand _relayCmdSaveEdit;

		public ICommand CommandSaveDocument
		{
			get { return _relayCmdSaveDocument ?? (_relayCmdSaveDocument = new RelayCommand(ActionSaveDocument, ActionCanSaveDocument)); }
		}
		private RelayCommand _relayCmdSaveDocument;
		#endregion


		#region Handlers

		private void ActionRowsAdd(object objParam)
		{
			// The row number is cleared while the add runs. During that time Row_IsValid rejects
			// it, so _ShowRow does nothing for this row. Afterwards the row number takes
			// action.Position as the command left it, which may differ from the position passed
			// in.
			if (_rowCurrent?._RowNumber == null)
			{
				return;
			}
			CmdActionRowAdd action = new CmdActionRowAdd()
				{ Position = _rowCurrent._RowNumber.Value };

			_rowCurrent._RowNumber = null;
			_pagePerRowParams.DocumentEdit.ProcessCommandAction(action, objParam);
			_rowCurrent._RowNumber = action.Position;
		}

		private bool ActionCanRowsAdd(object objParam)
		{
			if (_pagePerRowParams?.ViewEdit == null)
			{
				return false;
			}

			if (_rowCurrent?._RowNumber == null)
			{
				return false;
			}
			// Before is the placement used when the parameter gives none. Before and After
			// need the current row to exist in the view; no placement works on a read-only
			// document.
			CellPlacement cellPlacement = objParam.GetParameter(CellPlacement.BeforePosition);
			switch (cellPlacement)
			{
				case CellPlacement.BeforePosition:
				case CellPlacement.AfterPosition:
					if (ReadOnly)
					{
						return false;
					}
					return _pagePerRowParams.ViewEdit.Rows.IsIndexInRange(_rowCurrent._RowNumber.Value);
				case CellPlacement.Append:
				default:
					if (ReadOnly)
					{
						return false;
					}
					break;
			}
			return true;
		}

		private void ActionRowsDuplicate(object objParam)
		{
			if (_rowCurrent?._RowNumber == null)
			{
				return;
			}
			CmdActionRowAdd action = new CmdActionRowAdd()
				{ Position = _rowCurrent._RowNumber.Value, Copy = true };

			// The copy is taken from the grid selection's top row, so the grid first selects the
			// row shown; the row is then set to the position the action reports for the copy.
			_ShowRow(_rowCurrent._RowNumber);
			_pagePerRowParams.DocumentEdit.ProcessCommandAction(action, objParam);
			_rowCurrent._RowNumber = action.Position;
		}

		private bool ActionCanRowsDuplicate(object objParam)
		{
			if (_pagePerRowParams?.ViewEdit == null)
			{
				return false;
			}

			if (_rowCurrent?._RowNumber == null)
			{
				return false;
			}
			// Uses the same rules as ActionCanRowsAdd: BeforePosition is the default. Before and
			// After also need the row to be in range, and every placement is refused when the
			// document is read-only.
			CellPlacement cellPlacement = objParam.GetParameter(CellPlacement.BeforePosition);
			switch (cellPlacement)
			{
				case CellPlacement.BeforePosition:
				case CellPlacement.AfterPosition:
					if (ReadOnly)
					{
						return false;
					}
					return _pagePerRowParams.ViewEdit.Rows.IsIndexInRange(_rowCurrent._RowNumber.Value);
				default:
					if (ReadOnly)
					{
						return false;
					}
					break;
			}
			return true;
		}

		void ActionRowsDelete(object objParam)
		{
			if (_pagePerRowParams?.ViewEdit == null)
			{
				return;
			}
			if (_rowCurrent?._RowNumber == null)
			{
				return;
			}
			_pagePerRowParams.DocumentEdit.ProcessCommandAction(
				new CmdActionRowsDelete() { Position = _rowCurrent._RowNumber.Value }, objParam);

			// The editor keeps its row number and reloads from it. For example, after deleting row
			// 3 of 10, it shows the row that moved up into position 3. After deleting row 9 of 10,
			// index 9 is out of range, so _LoadRow blanks every cell.
			_rowCurrent.LoadRow();
		}

		bool ActionCanRowsDelete(object objParam)
		{
			if (_pagePerRowParams?.ViewEdit == null)
			{
				return false;
			}
			if (_rowCurrent?._RowNumber == null)
			{
				return false;
			}
			if (ReadOnly)
			{
				return false;
			}
			return _pagePerRowParams.ViewEdit.Rows.IsIndexInRange(_rowCurrent._RowNumber.Value);
		}

		private void ActionCopy(object objParam)
		{
			Row_CopyCurrent(false);
		}

		private bool ActionCanCopy(object objParam)
		{
			if (_pagePerRowParams?.ViewEdit == null)
			{
				return false;
			}
			if (_rowCurrent?._RowNumber == null)
			{
				return false;
			}
			return true;
		}

		private void ActionCopyHTML(object objParam)
		{
			Row_CopyCurrent(true);
		}

		private bool ActionCanCopyHTML(object objParam)
		{
			if (_pagePerRowParams?.ViewEdit == null)
			{
				return false;
			}
			if (_rowCurrent?._RowNumber == null)
			{
				return false;
			}
			return true;
		}

		void ActionEditorAdd(object objParam)
		{
			// The new editor is loaded by the CollectionChanged handler and not here.
			// ActionCanEditorAdd caps the collection at five editors.
			_rowsEdit.Add(new RowNavigate());
			this.RaisePropertyChanged("RowCount");
		}

		bool ActionCanEditorAdd(object objParam)
		{
			if (_pagePerRowParams == null)
			{
				return false;
			}
			if (_rowsEdit.Count >= 5)
			{
				return false;
			}
			return true;
		}

		void ActionEditorRemove(object objParam)
		{
			if (_rowCurrent == null)
			{
				return;
			}
			//
			if (_rowsEdit.Count <= 1)
			{
				return;
			}
			_rowsEdit.Remove(_rowCurrent);
			this.RaisePropertyChanged("RowCount");
		}

		bool ActionCanEditorRemove(object objParam)
		{
			if (_rowCurrent == null)
			{
				return false;
			}
			//
			if (_rowsEdit.Count <= 1)
			{
				return false;
			}
			return true;
		}

		void ActionEditorMove(object objParam)
		{
			if (_rowCurrent == null)
			{
				return;
			}
			// Moving is handled entirely by the current editor's own command. This command only
			// forwards the parameter to it.
			_rowCurrent.CommandMove.Execute(objParam);
		}

		bool ActionCanEditorMove(object objParam)
		{
			if (_rowCurrent == null)
			{
				return false;
			}
			return _rowCurrent.CommandMove.CanExecute(objParam);
		}

		void ActionResetEdit(object objParam)
		{
			_rowCurrent?.LoadRow();
		}

		bool ActionCanResetEdit(object objParam)
		{
			// Reset and Save are enabled only while the current editor's cells differ from its row
			// in the view.
			return Row_HasChanged();
		}

		void ActionSaveEdit(object objParam)
		{
			_rowCurrent?.SaveRow();
		}

		bool ActionCanSaveEdit(object obj)
		{
			return Row_HasChanged();
		}

		void ActionSaveDocument(object objParam)
		{
			if (_pagePerRowParams?.DocumentEdit == null)
			{
				return;
			}
			// The current editor is saved first so its pending edits are part of the saved
			// document.
			_rowCurrent?.SaveRow();
			_pagePerRowParams.DocumentEdit.Document_Save(false);
		}

		bool ActionCanSaveDocument(object obj)
		{
			if (_pagePerRowParams?.DocumentEdit == null)
			{
				return false;
			}
			// Saving is allowed when the current editor has unsaved cells, even if the document
			// itself reports nothing to save.
			return Row_HasChanged() || _pagePerRowParams.DocumentEdit.Document_CanSave();
		}
		#endregion


		#region Internals

		// To be called by individual row cells
		//
		internal void _CellChanged()
		{
			// Clears the cache so the next Row_HasChanged compares the cells with the view again.
			_rowChanged = null;
		}


		void _rowsEdit_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Process events in row collection
			//
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					// A new editor is loaded at the index where it was inserted.
					_rowsEdit[e.NewStartingIndex].LoadRow();
					this.RaisePropertyChanged("ViewColumns");
					break;

				case NotifyCollectionChangedAction.Remove:
					// Only the current editor is tracked here. If it was among the removed items,
					// the field is cleared so Rows_CheckSelected below can pick another.
					foreach (object itemMove in e.OldItems)
					{
						if (_rowCurrent == itemMove)
						{
							_rowCurrent = null;
						}
					}
					this.RaisePropertyChanged("ViewColumns");
					break;
			}
			Rows_CheckSelected();
		}

		bool DocumentChanged_Handler(object sender, MsgDocumentChange message)
		{
			if (_pagePerRowParams == null)
			{
				return false;
			}
			switch (message.Change)
			{
				// Changing saves pending edits before the document changes. Changed reloads the
				// headers and selects the current row in the grid again.
				case ChangeType.Changing:
					_rowCurrent?.SaveRow();
					break;

				case ChangeType.Changed:
					Columns_Load();
					_ShowRow(_rowCurrent._RowNumber);
					this.RaisePropertyChanged("ViewColumns");
					break;
			}
			return true;
		}

		bool DataViewChanged_Handler(object sender, MsgDataViewChange message)
		{
			if (_pagePerRowParams == null)
			{
				return false;
			}
			// Only messages from this window's own document are handled. Others return false.
			if (sender != _pagePerRowParams?.DocumentEdit)
			{
				return false;
			}
			switch (message.Change)
			{
				case ChangeType.Changing:
					_rowCurrent?.SaveRow();
					break;

				case ChangeType.Changed:
					Columns_Load();
					_ShowRow(_rowCurrent._RowNumber);
					this.RaisePropertyChanged("ViewColumns");
					break;
			}
			return true;
		}

		bool SelectionChanged_Handler(object sender, MsgSelectionChange message)
		{
			if (_pagePerRowParams == null)
			{
				return false;
			}
			if (sender != _pagePerRowParams?.GridEdit)
			{
				return false;
			}
			// None and RowsAll leave the current editor where it is. Any other shape moves it to
			// the top row of the selection. For example, a block over rows 4 to 7 sets row 4.
			switch (_pagePerRowParams?.GridEdit.Selection.BlockShape)
			{
				case WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation.CellBlock.Shape.None:
				case WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation.CellBlock.Shape.RowsAll:
					break;

				default:
					RowCurrent._RowNumber = _pagePerRowParams?.GridEdit.Selection.Bounds.TopRow;
					break;
			}
			return true;
		}

		bool ActionExecution_Handler(object sender, MsgActionExecution message)
		{
			if (_pagePerRowParams == null)
			{
				return false;
			}
			if (sender != _pagePerRowParams?.DocumentEdit)
			{
				return false;
			}
			// _inUpdate is true only while _SaveRow commits. Skipping here prevents that commit
			// from triggering another save or a reload of the editors.
			if (!_inUpdate)
			{
				switch (message.Execution)
				{
					case ExecutionType.Start:
					case ExecutionType.AsyncStart:
						_rowCurrent?.SaveRow();
						break;

					case ExecutionType.Complete:
						// Update the display columns for the new selected file, if changed
						//
						Columns_Check();
						_UpdateReadOnly();
						_rowsEdit.LoadRows();
						break;
				}
			}
			return true;
		}

		// Load and Save row values for particular instance of row navigator
		//
		private void _UpdateReadOnly()
		{
			// With no parameters or no document, the window is editable. The row collection is
			// notified after the flag changes.
			ReadOnly = _pagePerRowParams?.DocumentEdit?.DocumentLocked ?? false;
			_rowsEdit?.FireCurrentChanged();
		}

		internal void _LoadRow(RowNavigate rowNavigate, int? rowNumber,
									RowCellCollection rowCells)
		{
			View viewEdit = _pagePerRowParams?.ViewEdit;

			// An invalid or null row number clears viewEdit, so every cell below is set to an
			// empty string.
			if (!Row_IsValid(rowNumber))
			{
				viewEdit = null;
			}
			// Cells beyond the view's column count are blanked. For example, with 5 cells and 3
			// columns, cells 0 to 2 get values and cells 3 and 4 become empty.
			for (int colPtrMove = rowCells.Count - 1; colPtrMove >= 0; colPtrMove--)
			{
				if ((viewEdit != null) && (colPtrMove < viewEdit.Columns.Count))
				{
					rowCells[colPtrMove].Value = viewEdit.Rows[rowNumber.Value][colPtrMove];
				}
				else
				{
					rowCells[colPtrMove].Value = string.Empty;
				}
			}
			// A freshly loaded current editor matches the view, so the cache is set to false
			// without comparing.
			if (Row_IsCurrent(rowNavigate))
			{
				_rowChanged = false;
			}
		}

		internal void _SaveRow(RowNavigate rowNavigate, int? rowNumber,
									RowCellCollection rowCells)
		{
			if (_pagePerRowParams?.ViewEdit == null)
			{
				return;
			}
			if (!Row_IsValid(rowNumber))
			{
				return;
			}
			// The current editor uses the cached Row_HasChanged. Other editors compare their cells
			// directly. An editor with nothing changed sends no commit.
			if (Row_IsCurrent(rowNavigate) ? !Row_HasChanged() : !Row_CellsDiffer(rowNumber.Value, rowCells))
			{
				return;
			}

			try
			{
				// _inUpdate is reset in finally, so an exception from the commit does not leave
				// ActionExecution_Handler permanently ignoring messages.
				_inUpdate = true;

				CmdActionEditRowCommit actionSave = new CmdActionEditRowCommit
				{
					RowNumber = rowNumber.Value,
				};

				_pagePerRowParams.DocumentEdit.ProcessCommandAction(actionSave, rowCells.GetValues());
			}
			finally
			{
				_inUpdate = false;
			}

			if (Row_IsCurrent(rowNavigate))
			{
				_rowChanged = false;
			}
		}

		internal void _ShowRow(int? rowNumber)
		{
			IDocumentView gridEdit = _pagePerRowParams?.GridEdit;

			// Skipped during startup, for a row outside the view and when there is no grid.
			// Otherwise one row is selected and the grid moves to it.
			if (_inStartup)
			{
				return;
			}
			if (!Row_IsValid(rowNumber))
			{
				return;
			}
			if (gridEdit == null)
			{
				return;
			}
			if (rowNumber == null)
			{
				gridEdit.SelectAll();
			}
			else
			{
				gridEdit.SelectRows(rowNumber.Value, 1);
				gridEdit.GotoRow(rowNumber.Value);
			}
		}
		#endregion


		#region Implementation

		private void Schema_UpdateTitle()
		{
			InstanceTitle = WelmeLio.ApplicationCore.WPF.Helper.TitleHelper.MakeWindowTitle("Edit Rows");
		}

		private void Columns_Check()
		{
			// Headers are reloaded only when the view's ChangeCount differs from the one recorded
			// at the last load.
			View viewEdit = _pagePerRowParams.ViewEdit;

			if (viewEdit?.Columns == null)
			{
				return;
			}
			if (_lastColumVersion != viewEdit.Columns.ChangeCount)
			{
				Columns_Load();
				this.RaisePropertyChanged("ViewColumns");
			}
		}

		private void Columns_Load()
		{
			View viewEdit = _pagePerRowParams.ViewEdit;

			if (viewEdit?.Columns != null)
			{
				// The header list, the editors' cell count and the recorded version are updated
				// together. When there are no columns, only the headers are cleared and the old
				// version stays.
				_columnsEdit.Load(viewEdit.Columns);
				_rowsEdit.UpdateColumnCount();
				_lastColumVersion = viewEdit.Columns.ChangeCount;
			}
			else
			{
				_columnsEdit.Clear();
			}
		}

		private bool Row_IsCurrent(RowNavigate rowNavigate)
		{
			return rowNavigate == _rowCurrent;
		}

		private void Rows_CheckSelected()
		{
			// Picks the first editor only when there are editors and none is current. Going
			// through the setter resets the cache and raises the change.
			if (_rowsEdit.Count < 1) return;

			if (_rowCurrent != null) return;

			RowCurrent = _rowsEdit[0];
		}

		private void Rows_CheckCapacity()
		{
			// Without parameters all editors are removed. Otherwise one editor is guaranteed.
			if (_pagePerRowParams == null)
			{
				_rowsEdit.Clear();
				return;
			}
			//
			if (_rowsEdit.Count < 1)
			{
				_rowsEdit.Add(new RowNavigate());
				_rowsEdit[0].LoadRow();
			}
		}

		private bool Row_IsValid(int? rowNumber)
		{
			// A row is valid when it is not null, a view exists, and 0 <= row < Rows.Count. For
			// example, a view with 10 rows accepts 0 to 9.
			View viewEdit = _pagePerRowParams?.ViewEdit;

			if (!rowNumber.HasValue)
			{
				return false;
			}
			if (viewEdit == null)
			{
				return false;
			}
			if (rowNumber < 0)
			{
				return false;
			}
			if (rowNumber >= viewEdit.Rows.Count)
			{
				return false;
			}
			return true;
		}

		private bool Row_HasChanged()
		{
			View viewEdit = _pagePerRowParams?.ViewEdit;
			RowCellCollection rowCells = _rowCurrent?.RowCells;

			// A cached value is returned as is. Otherwise the result is computed once and stored
			// until a cell or the current editor changes.
			if (_rowChanged != null)
			{
				return _rowChanged.Value;
			}
			//
			if (viewEdit == null)
			{
				return false;
			}
			if (rowCells == null)
			{
				return false;
			}
			if (_rowCurrent?._RowNumber == null)
			{
				return false;
			}
			int rowPtr = _rowCurrent._RowNumber.Value;

			// An out-of-range row counts as unchanged. For example, row 12 in a 10-row view gives
			// false without any cell comparison.
			_rowChanged = viewEdit.Rows.IsIndexInRange(rowPtr) && Row_CellsDiffer(rowPtr, rowCells);
			return _rowChanged.Value;
		}

		private bool Row_CellsDiffer(int rowPtr, RowCellCollection rowCells)
		{
			View viewEdit = _pagePerRowParams.ViewEdit;

			// Only the first min(column count, cell count) cells are compared, so extra cells
			// never count as changes.
			for (int colMove = 0; colMove < viewEdit.Columns.Count && colMove < rowCells.Count; colMove++)
			{
				if (!string.Equals(rowCells[colMove].Value, viewEdit.Rows[rowPtr][colMove]))
				{
					return true;
				}
			}
			return false;
		}

		private void Row_CopyCurrent(bool formatHTML)
		{
			View viewEdit = _pagePerRowParams?.ViewEdit;

			if (viewEdit == null)
			{
				return;
			}
			if (_rowCurrent?._RowNumber == null)
			{
				return;
			}
			int rowPtr = _rowCurrent._RowNumber.Value;

			IDataObject dataObjectRow = new DataObject();

			// The HTML copy includes a header. The same HTML string is also set as the Unicode
			// text format. The plain copy sets only text produced by TextRecord.
			if (formatHTML)
			{
				string strRow = new HTMLTableRecord(addHeader: true)
						.FormatRecord(viewEdit, rowPtr);
				Functions.CopyHtmlToDataObject(dataObjectRow, strRow);
				dataObjectRow.SetData(DataFormats.UnicodeText, strRow);
			}
			else
			{
				string strRow = new TextRecord()
						.FormatRecord(viewEdit, rowPtr);
				dataObjectRow.SetData(DataFormats.UnicodeText, strRow);
			}
			ClipboardHelper.SetDataObjectSafe(dataObjectRow, true);
		}
		#endregion


		#region Fields

		/// <summary>
		/// _rowChanged: null means not yet computed for the current editor. _inStartup: set while
		/// Parameters is applied. _inUpdate: set while _SaveRow commits.
		/// </summary>
		private bool?				_rowChanged;
		private bool				_inStartup;
		private bool				_inUpdate;
		#endregion
	}
}
