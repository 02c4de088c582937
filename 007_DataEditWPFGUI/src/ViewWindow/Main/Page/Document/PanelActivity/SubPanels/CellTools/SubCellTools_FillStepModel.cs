/*
 * Backs the "Fill Step" cell-tool panel. It holds a start number, step, direction, target column,
 * apply scope and two preview flags, loads them from view settings and the panel exchange when
 * constructed, and writes them back in SaveSettings. Each setter calls NotifyParent, which tells a
 * PanelActivityToolsCellModel parent that the sub-panel changed. Executing builds a
 * CmdActionCellsFillProcess with a new FillProcessor_NumberStep and starts it on the document
 * page. Preview updates build a processor through the Processor property, which finalises the
 * previous one and initialises the new one over the current scope's rows.
 */
using WelmeLio.Core.Architecture.ZoneManager;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.EditCell;
using DataEdit.Engine.Helper;
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityDirect.Effects;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ViewBinder;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.View.Interface;
using WelmeLio.Core.Common;
using WelmeLio.Core.MVVM.ViewModel.EventArgs;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using DataEdit.Engine.Actions.Direct.EditCell.FillProcessor;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityDirect;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.SubPanels.CellTools
{
    /// <summary>Defines the <see cref="SubCellTools_FillStepModel" />.</summary>
    public class SubCellTools_FillStepModel : BasePanelActivitySubModel
    {
        /// <summary>
        /// Columns of the document's data view. These are null when there is no grid view or
        /// document view.
        /// </summary>
        private readonly IColumnCollection _sourceColumns;
        private readonly ColumnItemCollection _sourceColumnView;

        /// <summary>
        /// The value read in SettingsLoad is replaced in the constructor by the current selection
        /// shape.
        /// </summary>
        private EditScope _editScopeApply;
        private IFillProcessor _fillProcessor;

        /// <summary>Defines the _intNumberStart.</summary>
        private int? _intNumberStart = 1;

        private int? _intNumberStep = 1;
        private bool _showChanges = true;
        private bool _highlightChanges = true;

        private SortDirection _sortDirection = SortDirection.Ascending;

        /// <summary>Defines the _columnTarget.</summary>
        private ColumnItem _columnTarget;

        public SubCellTools_FillStepModel(ZoneBase zoneParent, IActivityPanel parentPanel) : base(zoneParent, parentPanel)
        {
            // Settings are loaded before the column view exists. ExchangeLoad must come after it,
            // because it resolves the target through _sourceColumnView.
            SettingsLoad();

            _sourceColumns = GridView?.DocumentView?.DataView.Columns;
            _sourceColumnView = new ColumnItemCollection(true) { SourceColumns = _sourceColumns };

            ExchangeLoad();

            // A block selection sets the scope to Selection. Anything else sets Document, whatever
            // scope was saved.
            _editScopeApply = GridView.Selection.IsBlock() ? EditScope.Selection : EditScope.Document;
        }

        /// <summary>Gets the Title.</summary>
        public override string Title => "Fill Step";

        /// <summary>Gets the ColumnsView.</summary>
        public ColumnItemCollection ColumnsView => _sourceColumnView;


        public int? NumberStart
        {
            get => _intNumberStart;

            // A null value is allowed here, but PANEL_CanExecute then reports false.
            set => SetAndNotifyChanging(ref _intNumberStart, value, nameof(NumberStart), NotifyParent);
        }

        public int? NumberStep
        {
            get => _intNumberStep;

            set => SetAndNotifyChanging(ref _intNumberStep, value, nameof(NumberStep), NotifyParent);
        }

        public SortDirection Direction
        {
            get => _sortDirection;

            set
            {
                if (SetAndNotifyChanging(ref _sortDirection, value, nameof(Direction), NotifyParent))
                {
                    // The two booleans are derived from Direction, so both are raised whenever it
                    // changes.
                    RaisePropertyChanged(nameof(SortAscending));
                    RaisePropertyChanged(nameof(SortDescending));
                }
            }
        }

        public bool SortAscending
        {
            get => _sortDirection == SortDirection.Ascending;
            // Setting either boolean to false selects the other direction. For example,
            // SortAscending = false gives Descending.
            set => Direction = value ? SortDirection.Ascending : SortDirection.Descending;
        }

        public bool SortDescending
        {
            get => _sortDirection == SortDirection.Descending;
            set => Direction = value ? SortDirection.Descending : SortDirection.Ascending;
        }

        /// <summary>Gets or sets the ColumnTarget.</summary>
        public ColumnItem ColumnTarget
        {
            get => _columnTarget;

            set => SetAndNotifyChanging(ref _columnTarget, value, nameof(ColumnTarget), NotifyParent);
        }

        public EditScope ApplyScope
        {
            get => _editScopeApply;

            set => SetAndNotifyChanging(ref _editScopeApply, value, nameof(ApplyScope), NotifyParent);
        }

        public bool ShowChanges
        {
            get => _showChanges;
            set => SetAndNotifyChanging(ref _showChanges, value, nameof(ShowChanges), NotifyParent);
        }

        public bool HighlightChanges
        {
            get => _highlightChanges;
            set => SetAndNotifyChanging(ref _highlightChanges, value, nameof(HighlightChanges), NotifyParent);
        }

        private IFillProcessor Processor
        {
            get => _fillProcessor;
            set
            {
                if (!Equals(_fillProcessor, value))
                {
                    // The same data view is passed to the old processor's Finalise and to the new
                    // one's Initialise.
                    var sourceData = GridView?.DocumentView?.DataView;

                    if (_fillProcessor != null)
                    {
                        _fillProcessor.Finalise(sourceData);
                    }

                    _fillProcessor = value;
                    if (_fillProcessor != null)
                    {
                        int rowStart, rowEnd;
                        // Document scope covers every row. With 10 rows the range is 0 to 9, and
                        // an empty view gives 0 to -1. Selection scope uses the selection's top
                        // and bottom rows.
                        if (_editScopeApply == EditScope.Document)
                        {
                            rowStart = 0;
                            rowEnd = sourceData.Rows.Count - 1;
                        }
                        else
                        {
                            rowStart = GridView.Selection.Bounds.TopRow;
                            rowEnd = GridView.Selection.Bounds.BottomRow;
                        }
                        _fillProcessor.Initialise(sourceData, rowStart, rowEnd);
                    }
                }
            }
        }

        /// <summary>The DisposeObject.</summary>
        protected override void DisposeObject()
        {
            // Assigning null goes through the setter, so the current processor is finalised before
            // disposal.
            Processor = null;

            // Detaches the column view from the document's columns.
            _sourceColumnView.SourceColumns = null;
            base.DisposeObject();
        }

        /// <summary>The PANEL_ActionExecute</summary>
        /// <param name="objParam">The objParam<see cref="object" />.</param>
        protected override void PANEL_ActionExecute(object objParam)
        {
            // Without a target column nothing runs.
            if (_columnTarget == null) return;

            var docPage = DocumentPage;
            // The command gets its own processor from CreateProcessor, separate from the one held
            // for the preview.
            var cmd = new CmdActionCellsFillProcess
            {
                ApplyScope = _editScopeApply
                , FillColumn = _columnTarget.Column
                , Processor = CreateProcessor()
            };

            docPage?.StartCommandAction(cmd);
        }

        /// <summary>The PANEL_CanExecute</summary>
        /// <param name="objParam">The objParam<see cref="object" />.</param>
        /// <returns>The <see cref="bool" />.</returns>
        protected override bool PANEL_CanExecute(object objParam)
        {
            if (!ActivityHelper.CanExecute(DocumentPage)) return false;
            if (_columnTarget == null) return false;
            // Both numbers must have values here, even though CreateProcessor would fall back to 0
            // and 1.
            if (!_intNumberStart.HasValue || !_intNumberStep.HasValue) return false;
            // Selection scope with an empty selection cannot run.
            if (_editScopeApply == EditScope.Selection && GridView.Selection.IsEmpty()) return false;

            return CmdActionCellsFillProcess.CanExecute(DocumentPage.ActionContext, objParam);
        }

        /// <summary>
        /// The property name and old value are ignored. Any change simply tells the parent
        /// cell-tools model.
        /// </summary>
        private void NotifyParent(string propertyName, object oldValue)
        {
            if (Parent is PanelActivityToolsCellModel parentCellTools)
            {
                parentCellTools.SubPanelChanged();
            }
        }

        public override ICellPresentEffect CreatePreviewEffect()
        {
            var sourceData = GridView?.DocumentView?.DataView;
            return new FillHighlightEffect(sourceData);
        }

        public override bool UpdatePreviewEffect(ICellPresentEffect cellPresentEffect)
        {
            if (cellPresentEffect is FillHighlightEffect effect)
            {
                // Every preview refresh replaces the processor, which finalises the previous one
                // through the setter.
                Processor = CreateProcessor();
                effect.FillColumn = _columnTarget?.Column;
                effect.Processor = Processor;
                // Any scope other than Document gets a CellSelection built from the grid's current
                // selection. Null stands for the whole document.
                effect.Selection = _editScopeApply != EditScope.Document ? new CellSelection(GridView.Selection) : null;
                effect.ShowChanges = _showChanges;
                effect.HighlightChanges = _highlightChanges;
                return true;
            }

            return false;
        }

        public override void OnBackgroundUpdate(bool active)
        {
            if (active)
            {
                // Updates to the column view are held while active is true and released when it is
                // false.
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
            // A null start becomes 0 and a null step becomes 1. The direction is passed as a flag
            // that is true for ascending.
            return new FillProcessor_NumberStep(_intNumberStart ?? 0
                , _intNumberStep ?? 1, _sortDirection == SortDirection.Ascending);
        }


        /// <summary>Sets panel settings from the view settings</summary>
        private void SettingsLoad()
        {
            _intNumberStart = ViewSettings.GetValue(nameof(NumberStart), 1);
            _intNumberStep = ViewSettings.GetValue(nameof(NumberStep), 1);
            // The direction and scope are keyed by their type names, not their property names, and
            // SettingsSave must use the same keys.
            _sortDirection = ViewSettings.GetValue(nameof(SortDirection), SortDirection.Ascending);

            _editScopeApply = ViewSettings.GetValue(nameof(EditScope), EditScope.Document);

            _showChanges = ViewSettings.GetValue(nameof(ShowChanges), true);
            _highlightChanges = ViewSettings.GetValue(nameof(HighlightChanges), true);
        }

        /// <summary>Saves the panel settings to the view settings.</summary>
        private void SettingsSave()
        {
            ViewSettings[nameof(NumberStart)] = _intNumberStart;
            ViewSettings[nameof(NumberStep)] = _intNumberStep;
            ViewSettings[nameof(SortDirection)] = _sortDirection;

            ViewSettings[nameof(EditScope)] = _editScopeApply;

            ViewSettings[nameof(ShowChanges)] = _showChanges;
            ViewSettings[nameof(HighlightChanges)] = _highlightChanges;
        }

        private void ExchangeLoad()
        {
            var xchangeSettings = DocumentPage?.ViewCurrent?.PanelExchange;
            // The saved target column ID is read under "COL_TWO", falling back to the first
            // selected column's ID. FromID then turns the ID into a ColumnItem.
            uint? savedID = xchangeSettings?.GetValue("COL_TWO", DocumentPage?.ViewCurrent.FirstSelectedColumnID());

            // Assigning through the property also notifies the parent.
            ColumnTarget = _sourceColumnView.FromID(savedID);
        }

        private void ExchangeSave()
        {
            var xchangeSettings = DocumentPage?.ViewCurrent?.PanelExchange;
            if (xchangeSettings == null)
            {
                return;
            }

            // Stores a null ID when no target column is set.
            xchangeSettings.SetValue("COL_TWO", _columnTarget?.Column.ID);
        }


    }
}
