/*
 * Drives a cell-tools sub-panel that fills a target column with a value computed from a source
 * column: text length, word count or character count. Saved view settings and the exchange bag
 * shared with other panels seed the chosen calculation, scope, preview flags and the two columns.
 * Each bound property change notifies the parent tools panel. For the live preview, the preview
 * effect gets a fresh processor, which the Processor setter initialises over the scoped row range.
 * Executing the panel builds a separate processor and starts a fill command on the document page.
 */
using DataApp.Shared.WPFGUI.Controls.ExpressionEditor;
using DataEdit.Engine;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.EditCell;
using DataEdit.Engine.Actions.Direct.EditCell.FillProcessor;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Helper;
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityDirect;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityDirect.Effects;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.Shared;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views.ViewDescriptor;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.SubPanels.CellTools
{
    public class SubCellTools_FillCalculatedModel : BasePanelActivitySubModel
    {
        /// <summary>
        /// Columns of the document's data view; this is where the column picker's items come from.
        /// </summary>
        private readonly IColumnCollection _sourceColumns;
        private readonly ColumnItemCollection _sourceColumnView;
        private readonly List<WelmeLio.Core.Text.Common.ListEntry<FillCalulation>> _fillCalculations;

        private ColumnItem? _columnSource;
        private ColumnItem? _columnTarget;
        private FillCalulation _fillCalulation = FillCalulation.WordCount;
        private EditScope _editScopeApply;
        /// <summary>
        /// Processor currently used by the preview effect; it is only set through Processor, so the
        /// previous one is always finalised first.
        /// </summary>
        private IFillProcessor? _fillProcessor;
        private bool _showChanges = true;
        private bool _highlightChanges = true;

        public SubCellTools_FillCalculatedModel(ZoneBase zoneParent, IActivityPanel parentPanel) : base(zoneParent, parentPanel)
        {
            SettingsLoad();

            this._sourceColumns = GridView?.DocumentView?.DataView.Columns;
            this._sourceColumnView = new ColumnItemCollection(true) { SourceColumns = this._sourceColumns };

            // Must run after the column view exists, because it resolves the stored column IDs
            // through it.
            ExchangeLoad();

            this._fillCalculations = WelmeLio.Core.Text.Common.Enum<FillCalulation>.GetDisplayList().ToList();
            // Overrides the scope read in SettingsLoad: a block selection picks Selection,
            // anything else picks Global.
            this._editScopeApply = GridView.Selection.IsBlock() ? EditScope.Selection : EditScope.Global;

            _ = BaseCoreViewModel.InDesignMode();
        }

        protected override void DisposeObject()
        {
            // Going through the setter finalises the preview processor against the view before the
            // column view is detached.
            this.Processor = null;
            this._sourceColumnView.SourceColumns = null;

            base.DisposeObject();
        }

        #region Presenters...
        public override string Title => "Fill Constant";
        public ColumnItemCollection ColumnsView => this._sourceColumnView;
        public IEnumerable<WelmeLio.Core.Text.Common.ListEntry<FillCalulation>> Calulations => this._fillCalculations;

        public ColumnItem? ColumnSource
        {
            get => this._columnSource;
            set => SetAndNotifyChanging(ref this._columnSource, value, nameof(ColumnSource), NotifyParent);
        }

        public FillCalulation Calulation
        {
            get => this._fillCalulation;
            set => SetAndNotifyChanging(ref this._fillCalulation, value, nameof(Calulation), NotifyParent);
        }

        public ColumnItem? ColumnTarget
        {
            get => this._columnTarget;
            set => SetAndNotifyChanging(ref this._columnTarget, value, nameof(ColumnTarget), NotifyParent);
        }

        public EditScope ApplyScope
        {
            get => this._editScopeApply;
            set => SetAndNotifyChanging(ref this._editScopeApply, value, nameof(ApplyScope), NotifyParent);
        }

        public bool ShowChanges
        {
            get => this._showChanges;
            set => SetAndNotifyChanging(ref this._showChanges, value, nameof(ShowChanges), NotifyParent);
        }

        public bool HighlightChanges
        {
            get => this._highlightChanges;
            set => SetAndNotifyChanging(ref this._highlightChanges, value, nameof(HighlightChanges), NotifyParent);
        }

        private IFillProcessor? Processor
        {
            get => this._fillProcessor;
            set
            {
                // Replacing a processor with one that compares equal does nothing, so no second
                // Finalise or Initialise happens.
                if (!Equals(this._fillProcessor, value))
                {
                    View? view = this.GridView?.DocumentView?.DataView;

                    this._fillProcessor?.Finalise(view);
                    this._fillProcessor = value;

                    if (this._fillProcessor != null)
                    {
                        int se;
                        int ss;

                        // Any non-global scope uses the selection's rows from top to bottom, for
                        // example rows 4 to 9 of a block selection.
                        if (this._editScopeApply != EditScope.Global)
                        {
                            se = this.GridView!.Selection.Bounds.TopRow;
                            ss = this.GridView!.Selection.Bounds.BottomRow;
                        }
                        else
                        {
                            // Global covers every row; for a view of 10 rows the range is 0 to 9.
                            se = 0;
                            ss = view!.Rows.Count - 1;
                        }

                        this._fillProcessor.Initialise(view, se, ss);
                    }
                }
            }
        }
        #endregion Presenters...

        #region Overrides...
        protected override void PANEL_ActionExecute(object objParam)
        {
            // Without a target or source column there is nothing to fill, so the action is silently
            // skipped.
            if (this._columnTarget == null || this._columnSource == null)
                return;

            IPageDocument? iPageDocument = DocumentPage;
            // Gets its own processor, so the command does not share state with the preview
            // processor held in Processor.
            CmdActionCellsFillProcess cmdAction = new CmdActionCellsFillProcess()
            {
                ApplyScope = this._editScopeApply,
                FillColumn = this._columnTarget.Column,
                Processor = CreateProcessor()
            };

            iPageDocument?.StartCommandAction(cmdAction, null);
        }

        protected override bool PANEL_CanExecute(object objParam)
        {
            if (!ActivityHelper.CanExecute(DocumentPage))
                return (false);

            if (this._columnTarget == null || this._columnSource == null)
                return (false);

            // A selection-scoped fill with nothing selected would have no rows to process.
            if ((this._editScopeApply == EditScope.Selection) && GridView.Selection.IsEmpty())
                return (false);

            return (CmdActionCellsFillProcess.CanExecute(DocumentPage!.ActionContext, objParam));
        }

        public override ICellPresentEffect CreatePreviewEffect()
            => new FillHighlightEffect(this.GridView?.DocumentView?.DataView);

        public override bool UpdatePreviewEffect(ICellPresentEffect cellPresentEffect)
        {
            if (cellPresentEffect is FillHighlightEffect effect)
            {
                // Each preview refresh builds a new processor from the current settings, so edits
                // to source or calculation are reflected at once.
                Processor = CreateProcessor();
                effect.FillColumn = this._columnTarget?.Column;
                effect.Processor = Processor;
                // Null means the whole view; otherwise the effect gets its own copy of the grid
                // selection.
                effect.Selection = this._editScopeApply == EditScope.Global ? null : new CellSelection(GridView.Selection);
                effect.ShowChanges = this._showChanges;
                effect.HighlightChanges = this._highlightChanges;

                return (true);
            }

            return (false);
        }

        public override void OnBackgroundUpdate(bool active)
        {
            // While the panel runs in the background, updates to the column list are held, and
            // they are released when it becomes active again.
            if (active)
                this._sourceColumnView.UpdatesHold();
            else
                this._sourceColumnView.UpdatesRelease();
        }

        public override void SaveSettings()
        {
            SettingsSave();
            ExchangeSave();
        }
        #endregion Overrides...

        #region Event Handlers...
        private void NotifyParent(string propertyName, object? oldValue)
            => (Parent as PanelActivityToolsCellModel)?.SubPanelChanged();
        #endregion Event Handlers...

        private IFillProcessor? CreateProcessor()
        {
            // With no source column there is nothing to measure, so the preview gets no processor.
            if (this._columnSource == null)
                return (null);

            return (this._fillCalulation switch
            {
                FillCalulation.TextLength => new FillProcessor_TextLength(this._columnSource.Column.ID),
                FillCalulation.WordCount => new FillProcessor_WordCount(this._columnSource.Column.ID),
                FillCalulation.CharacterCount => new FillProcessor_CharacterCount(this._columnSource.Column.ID),
                _ => new FillProcessor_TextLength(this._columnSource.Column.ID)
            });
        }

        #region Settings...
        private void SettingsLoad()
        {
            // Keys match SettingsSave; defaults apply the first time, before any settings have
            // been saved.
            this._fillCalulation = ViewSettings.GetValue("FillCalulation", FillCalulation.WordCount);
            this._editScopeApply = ViewSettings.GetValue("EditScope", EditScope.Global);
            this._showChanges = ViewSettings.GetValue("ShowChanges", true);
            this._highlightChanges = ViewSettings.GetValue("HighlightChanges", true);
        }

        private void SettingsSave()
        {
            ViewSettings["FillCalulation"] = this._fillCalulation;
            ViewSettings["EditScope"] = this._editScopeApply;
            ViewSettings["ShowChanges"] = this._showChanges;
            ViewSettings["HighlightChanges"] = this._highlightChanges;
        }
        #endregion Settings...

        #region Exchange...
        private void ExchangeLoad()
        {
            NameValueBagObject? nameBag = DocumentPage?.ViewCurrent?.PanelExchange;

            // COL_ONE holds the source column; a missing or unknown ID is passed to FromID as it
            // stands.
            ColumnSource = _sourceColumnView.FromID(nameBag?.GetValue<uint?>("COL_ONE"));
            // When no target was stored, the first selected column in the current view becomes the
            // default target.
            ColumnTarget = _sourceColumnView.FromID(nameBag?.GetValue("COL_TWO", DocumentPage?.ViewCurrent.FirstSelectedColumnID()));
        }

        private void ExchangeSave()
        {
            NameValueBagObject? nameBag = DocumentPage?.ViewCurrent?.PanelExchange;

            // Without an exchange bag the column choice is not kept; the view settings are still
            // saved by SettingsSave.
            if (nameBag == null)
                return;

            nameBag.SetValue("COL_ONE", this.ColumnSource?.Column.ID);
            nameBag.SetValue("COL_TWO", this.ColumnTarget?.Column.ID);
        }
        #endregion Exchange...
    }
}
