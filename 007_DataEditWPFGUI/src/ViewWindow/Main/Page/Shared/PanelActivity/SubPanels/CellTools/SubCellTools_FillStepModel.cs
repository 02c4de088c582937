/*
 * Drives the Fill Step sub-panel. The user picks a target column, a start number, a step, a
 * direction and whether to fill the whole document or only the selection. Executing starts a
 * CmdActionCellsFillProcess on the page with a FillProcessor_NumberStep built from those values.
 * Options are loaded from ViewSettings, and the target column is restored from the page's
 * PanelExchange bag; SaveSettings writes both back. Every option setter calls NotifyParent so the
 * parent tools panel can react. For the preview, UpdatePreviewEffect replaces the private
 * Processor, whose setter finalises the old processor and initialises the new one over the rows in
 * scope.
 */
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using System;
using WelmeLio.ApplicationCore.WPF;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using DataEdit.Engine.Actions.Constant.Activity;
using WelmeLio.ApplicationCore.WPF.Helper;
using DataEdit.Engine.Document.Interface;
using DataEdit.Engine.Actions.Direct.EditCell;
using DataEdit.Engine.Actions.Direct.EditCell.FillProcessor;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Helper;
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect.Effects;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.Shared;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.CellTools;

public class SubCellTools_FillStepModel : BasePanelActivitySubModel
{
	private IColumnCollection? _sourceColumns;
	private ColumnItemCollection _sourceColumnView;
	private ColumnItem? _columnTarget;
	private EditScope _editScopeApply;
	private int? _intNumberStart = 1;
	private int? _intNumberStep = 1;
	private SortDirection _sortDirection = SortDirection.Ascending;
	private bool _showChanges = true;
	private bool _highlightChanges = true;
	private IFillProcessor? _fillProcessor;

	public SubCellTools_FillStepModel(IActivityPanel parentPanel)
		: base(parentPanel)
	{
		// Settings are read before the column view exists; the loaded scope is overwritten further
		// down.
		SettingsLoad();
		_sourceColumns = GridView?.DocumentView?.DataView.Columns;
		_sourceColumnView = new ColumnItemCollection(true);
		_sourceColumnView.SourceColumns = _sourceColumns;
		// Has to follow the column view setup, because FromID looks the stored ID up in that view.
		ExchangeLoad();
		// The scope is chosen from the current selection, replacing the saved EditScope: a block
		// selection gives Selection, anything else gives Document.
		_editScopeApply = (base.GridView.Selection.IsBlock() ? EditScope.Selection : EditScope.Document);
		EnvironmentHelper.InDesignMode();
	}

	protected override void DisposeObject()
	{
		// Going through the property finalises the current processor against the view.
		Processor = null;
		_sourceColumnView.SourceColumns = null;
		base.DisposeObject();
	}

	public override string Title => "Fill Step";

	public ColumnItemCollection ColumnsView => _sourceColumnView;

	public int? NumberStart
	{
		get => _intNumberStart;
		set
		{
			// A null value is allowed here, but PANEL_CanExecute then reports false.
			SetAndNotifyChanging(ref _intNumberStart, value, "NumberStart", NotifyParent);
		}
	}

	public int? NumberStep
	{
		get => _intNumberStep;
		set
		{
			SetAndNotifyChanging(ref _intNumberStep, value, "NumberStep", NotifyParent);
		}
	}

	public SortDirection Direction
	{
		get => _sortDirection;
		set
		{
			// SortAscending and SortDescending are computed from Direction, so they are raised
			// only when Direction really changes.
			if (SetAndNotifyChanging(ref _sortDirection, value, "Direction", NotifyParent))
			{
				RaisePropertyChanged("SortAscending");
				RaisePropertyChanged("SortDescending");
			}
		}
	}

	public bool SortAscending
	{
		get
		{
			return _sortDirection == SortDirection.Ascending;
		}
		set
		{
			// Setting SortAscending to false selects Descending, and SortDescending mirrors this.
			Direction = ((!value) ? SortDirection.Descending : SortDirection.Ascending);
		}
	}

	public bool SortDescending
	{
		get
		{
			return _sortDirection == SortDirection.Descending;
		}
		set
		{
			Direction = (value ? SortDirection.Descending : SortDirection.Ascending);
		}
	}

	public ColumnItem? ColumnTarget
	{
		get => _columnTarget;
		set
		{
			SetAndNotifyChanging(ref _columnTarget, value, "ColumnTarget", NotifyParent);
		}
	}

	public EditScope ApplyScope
	{
		get => _editScopeApply;
		set
		{
			SetAndNotifyChanging(ref _editScopeApply, value, "ApplyScope", NotifyParent);
		}
	}

	public bool ShowChanges
	{
		get => _showChanges;
		set
		{
			SetAndNotifyChanging(ref _showChanges, value, "ShowChanges", NotifyParent);
		}
	}

	public bool HighlightChanges
	{
		get => _highlightChanges;
		set
		{
			SetAndNotifyChanging(ref _highlightChanges, value, "HighlightChanges", NotifyParent);
		}
	}

	private IFillProcessor? Processor
	{
		get => _fillProcessor;
		set
		{
			if (!object.Equals(_fillProcessor, value))
			{
				View? view = GridView?.DocumentView?.DataView;
				// The outgoing processor is finalised before the field is replaced, and even when
				// the new value is null.
				_fillProcessor?.Finalise(view);
				_fillProcessor = value;
				if (_fillProcessor != null)
				{
					int startRow;
					int endRow;
					// Document scope covers every row; with 10 rows, startRow is 0 and endRow is
					// 9. Selection scope uses the selection's top and bottom rows, inclusive.
					if (_editScopeApply == EditScope.Document)
					{
						startRow = 0;
						endRow = view.Rows.Count - 1;
					}
					else
					{
						startRow = base.GridView.Selection.Bounds.TopRow;
						endRow = base.GridView.Selection.Bounds.BottomRow;
					}
					_fillProcessor.Initialise(view, startRow, endRow);
				}
			}
		}
	}

	protected override void PANEL_ActionExecute(object objParam)
	{
		// Without a target column there is nothing to fill, so the command is silently skipped.
		if (_columnTarget == null)
		{
			return;
		}
		IPageData? documentPage = DocumentPage;
		CmdActionCellsFillProcess cmdActionCellsFillProcess = new CmdActionCellsFillProcess
		{
			ApplyScope = _editScopeApply,
			FillColumn = _columnTarget.Column,
			Processor = CreateProcessor()
		};
		documentPage?.StartCommandAction(cmdActionCellsFillProcess, null);
	}

	protected override bool PANEL_CanExecute(object objParam)
	{
		if (!ActivityHelper.CanExecute(DocumentPage))
		{
			return false;
		}
		if (_columnTarget == null)
		{
			return false;
		}
		// Both numbers must be set; CreateProcessor's defaults would otherwise hide an empty
		// input.
		if (!_intNumberStart.HasValue || !_intNumberStep.HasValue)
		{
			return false;
		}
		// Selection scope with an empty selection would fill nothing, so execution is disabled.
		if (_editScopeApply == EditScope.Selection && base.GridView.Selection.IsEmpty())
		{
			return false;
		}
		return CmdActionCellsFillProcess.CanExecute(DocumentPage.ActionContext, objParam);
	}

	private void NotifyParent(string propertyName, object? oldValue)
	{
		(Parent as PanelActivityToolsCellModel)?.SubPanelChanged();
	}

	public override ICellPresentEffect? CreatePreviewEffect()
	{
		return new FillHighlightEffect(GridView?.DocumentView?.DataView);
	}

	public override bool UpdatePreviewEffect(ICellPresentEffect? cellPresentEffect)
	{
		if (cellPresentEffect is FillHighlightEffect fillHighlightEffect)
		{
			// Each preview update builds a new processor, which through the setter finalises the
			// old one and initialises the new one over the current scope.
			Processor = CreateProcessor();
			fillHighlightEffect.FillColumn = _columnTarget?.Column;
			fillHighlightEffect.Processor = Processor;
			// A null selection tells the effect to cover the whole document; otherwise it gets a
			// copy built from the current selection.
			fillHighlightEffect.Selection = ((_editScopeApply == EditScope.Document) ? null : new CellSelection(base.GridView.Selection));
			fillHighlightEffect.ShowChanges = _showChanges;
			fillHighlightEffect.HighlightChanges = _highlightChanges;
			return true;
		}
		return false;
	}

	public override void OnBackgroundUpdate(bool active)
	{
		// The column list holds its updates while active is true and releases them when active
		// becomes false.
		if (active)
		{
			_sourceColumnView.UpdatesHold();
		}
		else
		{
			_sourceColumnView.UpdatesRelease();
		}
	}

	public override void SaveSettings()
	{
		SettingsSave();
		ExchangeSave();
	}

	private IFillProcessor CreateProcessor()
	{
		// Nulls fall back to a start of 0 and a step of 1; Ascending is passed as true, Descending
		// as false.
		return new FillProcessor_NumberStep(_intNumberStart.GetValueOrDefault(0), _intNumberStep.GetValueOrDefault(1), _sortDirection == SortDirection.Ascending);
	}

	private void SettingsLoad()
	{
		// Defaults apply when no value is stored: start 1, step 1, Ascending, Document scope, and
		// both change flags on.
		_intNumberStart = ViewSettings.GetValue("NumberStart", 1);
		_intNumberStep = ViewSettings.GetValue("NumberStep", 1);
		_sortDirection = ViewSettings.GetValue("SortDirection", SortDirection.Ascending);
		_editScopeApply = ViewSettings.GetValue("EditScope", EditScope.Document);
		_showChanges = ViewSettings.GetValue("ShowChanges", defaultValue: true);
		_highlightChanges = ViewSettings.GetValue("HighlightChanges", defaultValue: true);
	}

	private void SettingsSave()
	{
		ViewSettings["NumberStart"] = _intNumberStart;
		ViewSettings["NumberStep"] = _intNumberStep;
		ViewSettings["SortDirection"] = _sortDirection;
		ViewSettings["EditScope"] = _editScopeApply;
		ViewSettings["ShowChanges"] = _showChanges;
		ViewSettings["HighlightChanges"] = _highlightChanges;
	}

	private void ExchangeLoad()
	{
		NameValueBagObject? panelExchange = DocumentPage?.ViewCurrent?.PanelExchange;
		ColumnItemCollection sourceColumnView = _sourceColumnView;
		IPageData? documentPage = DocumentPage;
		// When no column is stored under COL_TWO, the first selected column's ID is used. A
		// missing exchange bag gives a null ID, and FromID then decides the target.
		uint? iD = panelExchange?.GetValue<uint?>("COL_TWO", (documentPage == null) ? null : PresenterHelper.FirstSelectedColumnID(documentPage.ViewCurrent));
		ColumnTarget = sourceColumnView.FromID(iD);
	}

	private void ExchangeSave()
	{
		NameValueBagObject? panelExchange = DocumentPage?.ViewCurrent?.PanelExchange;
		// Stores null when no target column is chosen.
		panelExchange?.SetValue("COL_TWO", _columnTarget?.Column.ID);
	}
}
