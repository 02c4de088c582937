/*
 * Backs a cell-tools sub-panel that fills a target column with a value calculated from a source
 * column: a word count, a character count, or, for any other choice, a text length. The
 * constructor loads the calculation, scope and change flags from view settings, and the column
 * choices from the current view's panel exchange. SaveSettings writes both back. Each bound
 * property change notifies the parent tools panel, which leads to UpdatePreviewEffect; that call
 * builds a fresh processor, initialises it over the rows of the current scope and hands it to a
 * highlight effect for preview. Executing sends a new processor and the target column to the page
 * as a fill command.
 */
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.EditCell;
using DataEdit.Engine.Actions.Direct.EditCell.FillProcessor;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Helper;
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect.Effects;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.CellTools;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.CellTools;

public class SubCellTools_FillCalculatedModel : BasePanelActivitySubModel
{
    /// <summary>
    /// Columns of the document's data view; null when the grid view or document view is missing, in
    /// which case the column list has no source.
    /// </summary>
    private readonly IColumnCollection _sourceColumns;
    private readonly ColumnItemCollection _sourceColumnView;
    private readonly List<ListEntry<FillCalulation>> _fillCalculations;
    public SubCellTools_FillCalculatedModel(IActivityPanel parentPanel) : base(parentPanel)
    {
      this.SettingsLoad();
      this._sourceColumns = this.GridView?.DocumentView?.DataView.Columns;
      // SourceColumns must be set before ExchangeLoad runs, because ExchangeLoad resolves the
      // stored column IDs through this collection.
      this._sourceColumnView = new ColumnItemCollection(true);
      this._sourceColumnView.SourceColumns = this._sourceColumns;
      this.ExchangeLoad();
      this._fillCalculations = Enum<FillCalulation>.GetDisplayList().ToList<ListEntry<FillCalulation>>();
      // Replaces the scope that SettingsLoad read: a block selection picks Selection, anything
      // else picks Document.
      this._editScopeApply = this.GridView.Selection.IsBlock() ? DataEdit.Engine.Actions.Constant.Activity.EditScope.Selection : DataEdit.Engine.Actions.Constant.Activity.EditScope.Document;
      EnvironmentHelper.InDesignMode();
    }

    protected override void DisposeObject()
    {
      this.Processor = null;
      this._sourceColumnView.SourceColumns = null;
      base.DisposeObject();
    }

    public override string Title => "Fill Constant";

    public ColumnItemCollection ColumnsView => this._sourceColumnView;

      public IEnumerable<ListEntry<FillCalulation>> Calulations => this._fillCalculations;

      private ColumnItem _columnSource;
      public ColumnItem ColumnSource
      {
        get => this._columnSource;
        set => this.SetAndNotifyChanging<ColumnItem>(ref this._columnSource, value, nameof (ColumnSource), new Action<string, object>(this.NotifyParent));
      }

      private FillCalulation _fillCalulation = FillCalulation.WordCount;
      public FillCalulation Calulation
      {
        get => this._fillCalulation;
        set => this.SetAndNotifyChanging<FillCalulation>(ref this._fillCalulation, value, nameof (Calulation), new Action<string, object>(this.NotifyParent));
      }

      private ColumnItem _columnTarget;
      public ColumnItem ColumnTarget
      {
        get => this._columnTarget;
        set => this.SetAndNotifyChanging<ColumnItem>(ref this._columnTarget, value, nameof (ColumnTarget), new Action<string, object>(this.NotifyParent));
      }

      private EditScope _editScopeApply;
      public EditScope ApplyScope
      {
        get => this._editScopeApply;
        set => this.SetAndNotifyChanging<EditScope>(ref this._editScopeApply, value, nameof (ApplyScope), new Action<string, object>(this.NotifyParent));
      }

      private bool _showChanges = true;
      public bool ShowChanges
      {
        get => this._showChanges;
        set => this.SetAndNotifyChanging<bool>(ref this._showChanges, value, nameof (ShowChanges), new Action<string, object>(this.NotifyParent));
      }

      private bool _highlightChanges = true;
      public bool HighlightChanges
      {
        get => this._highlightChanges;
        set => this.SetAndNotifyChanging<bool>(ref this._highlightChanges, value, nameof (HighlightChanges), new Action<string, object>(this.NotifyParent));
      }

      private IFillProcessor _fillProcessor;
      /// <summary>
      /// Holds the processor used for the preview; DisposeObject sets it to null so the last one is
      /// finalised against the data view.
      /// </summary>
      private IFillProcessor Processor
      {
        get => this._fillProcessor;
        set
        {
          // Assigning the same processor again does not finalise or re-initialise it.
          if (object.Equals(this._fillProcessor, value))
            return;
          View documentView = this.GridView?.DocumentView?.DataView;
          // The outgoing processor is finalised on the data view before the new one takes its
          // place.
          if (this._fillProcessor != null)
            this._fillProcessor.Finalise(documentView);
          this._fillProcessor = value;
          if (this._fillProcessor == null)
            return;
          int firstRow;
          int lastRow;
          // Document scope covers every row; with 10 rows this gives 0 to 9, and an empty document
          // gives 0 to -1. Selection scope uses the selection's top and bottom rows.
          if (this._editScopeApply == EditScope.Document)
          {
            firstRow = 0;
            lastRow = documentView.Rows.Count - 1;
          }
          else
          {
            firstRow = this.GridView.Selection.Bounds.TopRow;
            lastRow = this.GridView.Selection.Bounds.BottomRow;
          }
          this._fillProcessor.Initialise(documentView, firstRow, lastRow);
        }
      }

    protected override void PANEL_ActionExecute(object objParam)
    {
      // With no target or source column there is nothing to fill, so the action is dropped without a
      // message.
      if (this._columnTarget == null || this._columnSource == null)
        return;
      // If no page is available, the null-conditional call below starts nothing.
      IPageData documentPage = this.DocumentPage;
      CmdActionCellsFillProcess data = new CmdActionCellsFillProcess()
      {
        ApplyScope = this._editScopeApply,
        FillColumn = this._columnTarget.Column,
        Processor = this.CreateProcessor()
      };
      documentPage?.StartCommandAction<CmdActionCellsFillProcess>(data);
    }

    protected override bool PANEL_CanExecute(object objParam)
    {
      if (!ActivityHelper.CanExecute(this.DocumentPage))
        return false;
      if (this._columnTarget == null || this._columnSource == null)
        return false;
      // Selection scope with nothing selected has no cells to fill, so the action stays disabled.
      if (this._editScopeApply == EditScope.Selection && this.GridView.Selection.IsEmpty())
        return false;
      return CmdActionCellsFillProcess.CanExecute(this.DocumentPage.ActionContext, objParam);
    }

    public override ICellPresentEffect CreatePreviewEffect()
    {
      return new FillHighlightEffect(this.GridView?.DocumentView?.DataView);
    }

    public override bool UpdatePreviewEffect(ICellPresentEffect cellPresentEffect)
    {
      // Effects of any other type are left unchanged and reported as not updated.
      if (!(cellPresentEffect is FillHighlightEffect effect))
        return false;
      // Each preview update builds a new processor, so the setter finalises the previous one and
      // initialises the new one over the current scope.
      this.Processor = this.CreateProcessor();
      effect.FillColumn = this._columnTarget?.Column;
      effect.Processor = this.Processor;
      // A null selection tells the effect to cover the whole document.
      effect.Selection = this._editScopeApply == EditScope.Document ? null : new CellSelection(this.GridView.Selection);
      effect.ShowChanges = this._showChanges;
      effect.HighlightChanges = this._highlightChanges;
      return true;
    }

    /// <summary>
    /// While background work is active, updates to the column list are held and then released once
    /// it ends.
    /// </summary>
    public override void OnBackgroundUpdate(bool active)
    {
      if (active)
        this._sourceColumnView.UpdatesHold();
      else
        this._sourceColumnView.UpdatesRelease();
    }

    public override void SaveSettings()
    {
      this.SettingsSave();
      this.ExchangeSave();
    }

    /// <summary>
    /// Only a parent of type PanelActivityToolsCellModel is told about the change; with any other
    /// parent the notification is dropped.
    /// </summary>
    private void NotifyParent(string propertyName, object oldValue)
    {
      (this.Parent as PanelActivityToolsCellModel)?.SubPanelChanged();
    }

    private IFillProcessor CreateProcessor()
    {
      // Without a source column there is nothing to measure, so the preview effect gets a null
      // processor.
      if (this._columnSource == null)
        return null;
      switch (this._fillCalulation)
      {
        case FillCalulation.WordCount:
          return new FillProcessor_WordCount(this._columnSource.Column.ID);
        case FillCalulation.CharacterCount:
          return new FillProcessor_CharacterCount(this._columnSource.Column.ID);
        // Any calculation other than word count or character count falls back to text length.
        default:
          return new FillProcessor_TextLength(this._columnSource.Column.ID);
      }
    }

    private void SettingsLoad()
    {
      this._fillCalulation = this.ViewSettings.GetValue<FillCalulation>("FillCalulation", FillCalulation.WordCount);
      // No default is passed here, so a missing entry yields whatever GetValue returns by default;
      // the constructor replaces this value anyway.
      this._editScopeApply = this.ViewSettings.GetValue<EditScope>("EditScope");
      this._showChanges = this.ViewSettings.GetValue<bool>("ShowChanges", true);
      this._highlightChanges = this.ViewSettings.GetValue<bool>("HighlightChanges", true);
    }

    private void SettingsSave()
    {
      this.ViewSettings["FillCalulation"] = this._fillCalulation;
      this.ViewSettings["EditScope"] = this._editScopeApply;
      this.ViewSettings["ShowChanges"] = this._showChanges;
      this.ViewSettings["HighlightChanges"] = this._highlightChanges;
    }

    private void ExchangeLoad()
    {
      NameValueBagObject panelExchange = this.DocumentPage?.ViewCurrent?.PanelExchange;
      // The column IDs are kept in the current view's panel exchange; COL_ONE is the source
      // column.
      this.ColumnSource = this._sourceColumnView.FromID(panelExchange?.GetValue<uint?>("COL_ONE"));
      // With no stored COL_TWO, the target falls back to the first selected column in the current
      // view.
      this.ColumnTarget = this._sourceColumnView.FromID(panelExchange?.GetValue<uint?>("COL_TWO", this.DocumentPage?.ViewCurrent?.FirstSelectedColumnID()));
    }

    private void ExchangeSave()
    {
      NameValueBagObject panelExchange = this.DocumentPage?.ViewCurrent?.PanelExchange;
      // Without a current view there is nowhere to store the column choices, so they are not
      // saved.
      if (panelExchange == null)
        return;
      panelExchange.SetValue("COL_ONE", this._columnSource?.Column.ID);
      panelExchange.SetValue("COL_TWO", this._columnTarget?.Column.ID);
    }
}
