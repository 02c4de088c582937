/*
 * Backs the fill-by-expression cell tool. The user edits an expression in an AvalonEdit document,
 * can insert templates or column tokens at the caret or over the selection, and picks a target
 * column, a fallback text type and an edit scope. Changes to the text and to the bound options
 * call SubPanelChanged on the parent cell-tools panel. UpdatePreviewEffect builds a fresh
 * processor for the highlight preview, and PANEL_ActionExecute builds another one for the fill
 * command. The Processor property finalises the outgoing processor and initialises the incoming
 * one over the row range of the current scope.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.EditCell;
using DataEdit.Engine.Actions.Direct.EditCell.FillProcessor;
using DataEdit.Engine.Actions.Interface.Activity;
using DataEdit.Engine.Helper;
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityDirect;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityDirect.Effects;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.Shared;
using ICSharpCode.AvalonEdit.Document;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.Expression.Helper;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.Text.Common;
using WelmeLio.Core.Text.Serialisation.Scripting.Interfaces;
using WelmeLio.Core.Text.Serialisation.Scripting.Parser;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.SubPanels.CellTools;

public class SubCellTools_FillExpressionModel : BasePanelActivitySubModel
{
  private readonly TextDocument      _textDocumentSource = new TextDocument();
  private readonly IColumnCollection _sourceColumns;
  private readonly ColumnItemCollection _sourceColumnView;
  private readonly List<ListEntry<TextType>> _textTypes;
  private          bool _showChanges      = true;
  private          bool _highlightChanges = true;
  private          ColumnItem     _columnTarget;
  private          TextType       _textTypeFallback;
  private          EditScope      _editScopeApply;
  private          IFillProcessor _fillProcessor;
  /// <summary>
  /// Caret position and selection of the expression editor. The insert commands use them to choose
  /// between inserting text and replacing the selection.
  /// </summary>
  private          int            _intSourcePosition;
  private          int            _intSourceSelStart;
  private          int            _intSourceSelLength;
  private          RelayCommand   _cmdCommandInsert;
  private          RelayCommand   _cmdVariableInsert;

  public SubCellTools_FillExpressionModel(ZoneBase zoneParent, IActivityPanel parentPanel)
    : base(zoneParent, parentPanel)
  {
    // Assigns fields directly rather than through the setters, so loading saved settings raises no
    // parent notifications.
    SettingsLoad();

    // A size limit of zero means the expression document keeps no undo history.
    _textDocumentSource.UndoStack.SizeLimit =  0;
    _textDocumentSource.TextChanged         += _textDocumentSource_TextChanged;
    _textTypes = Enum<TextType>.GetDisplayList().ToList();

    _sourceColumns               = GridView?.DocumentView?.DataView.Columns;
    _sourceColumnView            = new ColumnItemCollection(true);
    _sourceColumnView.SourceColumns = _sourceColumns;

    // Must run after SourceColumns is assigned, because FromID resolves the stored column ID
    // against _sourceColumnView.
    ExchangeLoad();

    // Replaces the scope read by SettingsLoad: a block selection in the grid gives Selection
    // scope, anything else gives Block scope.
    _editScopeApply = GridView.Selection.IsBlock() ? EditScope.Selection : EditScope.Block;

    BaseCoreViewModel.InDesignMode();
  }
  protected override void DisposeObject()
  {
    // Going through the setter finalises any live processor against the data view before the event
    // handlers are detached.
    Processor   = null;
    _textDocumentSource.TextChanged -= _textDocumentSource_TextChanged;
    _sourceColumnView.SourceColumns =  null;

    base.DisposeObject();
  }

  public override string Title => "Fill Expression";
  public TextDocument TextDocument => _textDocumentSource;

  public ColumnItemCollection  ColumnsView  => _sourceColumnView;
  public IEnumerable<ListEntry<TextType>> TextTypes => _textTypes;

  public ColumnItem ColumnTarget
  {
    get => _columnTarget;
    set
    {
      // The NotifyParent callback makes every change refresh the parent panel, and through it the
      // preview.
      SetAndNotifyChanging(ref _columnTarget, value, nameof(ColumnTarget), NotifyParent);
    }
  }
  public TextType TypeFallback
  {
    get => _textTypeFallback;
    set
    {
      SetAndNotifyChanging(ref _textTypeFallback, value, nameof(TypeFallback), NotifyParent);
    }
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
  /// <summary>
  /// The Equals check avoids re-initialising the same processor. Block scope covers rows 0 to
  /// Count-1, so a 10-row view gives 0..9 and an empty view gives 0..-1. Selection scope uses the
  /// top and bottom rows of the grid selection bounds.
  /// </summary>
  private IFillProcessor Processor
  {
    get => _fillProcessor;
    set
    {
      if (Equals(_fillProcessor, value)) return;

      View dataView = GridView?.DocumentView?.DataView;

      if (_fillProcessor != null)
      {
        _fillProcessor.Finalise(dataView);
      }

      _fillProcessor = value;

      if (_fillProcessor != null)
      {
          int start;
          int end;

          if (_editScopeApply == EditScope.Block)
          {
           start = 0;
           end   = dataView.Rows.Count - 1;
          }
          else
          {
            start = GridView.Selection.Bounds.TopRow;
            end   = GridView.Selection.Bounds.BottomRow;
          }
          
        _fillProcessor.Initialise(dataView, start, end);
      }
    }
  }


  /// <summary>
  /// These use SetAndNotify without the parent callback, so moving the caret does not rebuild the
  /// preview.
  /// </summary>
  public int SourcePosition
  {
      get => _intSourcePosition;
      set => SetAndNotify(ref _intSourcePosition, value, nameof(SourcePosition));
  }
  public int SourceSelectionStart
  {
      get => _intSourceSelStart;
      set => SetAndNotify(ref _intSourceSelStart, value, nameof(SourceSelectionStart));
  }
  public int SourceSelectionLength
  {
      get => _intSourceSelLength;
      set => SetAndNotify(ref _intSourceSelLength, value, nameof(SourceSelectionLength));
  }
  public ICommand CommandInsertCommand => _cmdCommandInsert ??= new RelayCommand(ActionCommandInsert, CanCommandInsert);

  private void ActionCommandInsert(object objParam)
  {
    // The parameter is read as a string with an empty default. A null template leaves the document
    // untouched.
    string templateInsert = ExpressionTemplate.GetTemplate(objParam.GetParameter(string.Empty));

    if (templateInsert != null)
    {
      // A non-empty selection is overwritten by the template; otherwise the template goes in at
      // the caret.
      if (_intSourceSelLength > 0)
      {
          _textDocumentSource.Replace(_intSourceSelStart, _intSourceSelLength, templateInsert);
      }
      else
      {
          _textDocumentSource.Insert(_intSourcePosition, templateInsert);
      }
    }
  }
  private bool CanCommandInsert(object objParam)
  {
    return true;
  }

  public ICommand VariableInsertVariable => _cmdVariableInsert ??= new RelayCommand(ActionVariableInsert, CanVariableInsert);

  private void ActionVariableInsert(object objParam)
  {
    string variableDisplay = string.Empty;

    // A column parameter contributes its display name, so a column shown as Price is inserted as
    // <%Price%>.
    ColumnItem columnItem = objParam.GetParameter<ColumnItem>(null);
    
    if (columnItem != null)
    {
        variableDisplay = columnItem.DisplayName;
    }

    // A string parameter of Index, Prev or Next overrides the name with a positional token. Any
    // other string leaves the value unchanged.
    string command = objParam.GetParameter(string.Empty);

    if (!string.IsNullOrEmpty(command))
    {
      switch (command)
      {
        // Column 1, the previous column and the next column become the tokens #1, -1 and +1,
        // which are wrapped in <% %> like column names.
        case "Index":
          variableDisplay = "#1";
          break;
        case "Prev":
          variableDisplay = "-1";
          break;
        case "Next":
          variableDisplay = "+1";
          break;
      }
    }

    if (!string.IsNullOrEmpty(variableDisplay))
    {
      if (_intSourceSelLength > 0)
      {
          _textDocumentSource.Replace(_intSourceSelStart, _intSourceSelLength, "<%" + variableDisplay + "%>");
      }
      else
      {
          _textDocumentSource.Insert(_intSourcePosition, "<%" + variableDisplay + "%>");
      }
    }
  }
  private bool CanVariableInsert(object objParam)
  {
    return true;
  }



  protected override void PANEL_ActionExecute(object objParam)
  {
    // Without a target column nothing is started; PANEL_CanExecute also reports false in that
    // case.
    if (_columnTarget == null) return;
    
    IPageDocument docPage = DocumentPage;
    
    CmdActionCellsFillProcess cmdAction = new CmdActionCellsFillProcess();
    
    cmdAction.ApplyScope = _editScopeApply;
    cmdAction.FillColumn = _columnTarget.Column;
    // The command gets its own processor, separate from the one held for the preview.
    cmdAction.Processor  = CreateProcessor();

    docPage?.StartCommandAction(cmdAction, null);
  }
  protected override bool PANEL_CanExecute(object objParam)
  {
    if (!ActivityHelper.CanExecute(DocumentPage)) return false;
    if (_columnTarget == null) return false;
    // Selection scope with an empty grid selection has no cells to fill.
    if (_editScopeApply == EditScope.Selection && GridView.Selection.IsEmpty()) return false;

    return CmdActionCellsFillProcess.CanExecute(DocumentPage.ActionContext, objParam);
  }


  /// <summary>
  /// Every edit of the expression text refreshes the parent panel.
  /// </summary>
  private void _textDocumentSource_TextChanged(object sender, System.EventArgs e)
  {
    (Parent as PanelActivityToolsCellModel)?.SubPanelChanged();
  }
  private void NotifyParent(string propertyName, object oldValue)
  {
    (Parent as PanelActivityToolsCellModel)?.SubPanelChanged();
  }


  public override ICellPresentEffect CreatePreviewEffect()
  {
    return new FillHighlightEffect(GridView?.DocumentView?.DataView);
  }
  public override bool UpdatePreviewEffect(ICellPresentEffect cellPresentEffect)
  {
    if (cellPresentEffect is FillHighlightEffect effect)
    {
      // Rebuilt on every update so the preview follows the current text, fallback type and scope.
      // The setter finalises the previous processor.
      Processor = CreateProcessor();

      effect.FillColumn       = _columnTarget?.Column;
      effect.Processor        = Processor;
      // A null selection tells the effect to use the whole block; otherwise it gets a
      // CellSelection made from the current grid selection.
      effect.Selection        = ApplyScope == EditScope.Block ? null : new CellSelection(GridView.Selection);
      effect.ShowChanges      = _showChanges;
      effect.HighlightChanges = _highlightChanges;

      return true;
    }

    return false;
  }

  public override void OnBackgroundUpdate(bool active)
  {
    // While the panel is in the background, column-list updates are held, and they are released
    // when it becomes active again.
    if(active)
    {
      _sourceColumnView.UpdatesHold();
      return;
    }
    _sourceColumnView.UpdatesRelease();
  }



  public override void SaveSettings()
  {
    SettingsSave();
    ExchangeSave();
  }

  /// <summary>
  /// Parses the editor text with TokenParserDirectASP. Variable parts are wrapped in square
  /// brackets and other parts are appended unchanged, so a Variable part with content Price becomes
  /// [Price] in the expression passed on.
  /// </summary>
  private IFillProcessor CreateProcessor()
  {
    StringBuilder sb = new StringBuilder();

    foreach (var part in new TokenParserDirectASP().GetStringParts(_textDocumentSource.Text))
    {
      if (part.PartType == ParsedPart.Type.Variable)
      {
          sb.Append('[');
      }

      sb.Append(part.Content);

      if (part.PartType == ParsedPart.Type.Variable)
      {
          sb.Append(']');
      }
    }

    // The fallback type and the document region go to the processor alongside the rewritten
    // expression.
    return new FillProcessor_Expression(sb.ToString(), _textTypeFallback, DocumentPage?.DataDocument?.DocumentRegion);
  }

  private void SettingsLoad()
  {
    // Defaults apply when nothing has been saved: an empty expression, the default TextType, Block
    // scope, and both preview flags on.
    _textDocumentSource.Text = ViewSettings.GetValue("Expression", string.Empty);
    _textTypeFallback        = ViewSettings.GetValue("FallbackType", default(TextType));
    _editScopeApply          = ViewSettings.GetValue("EditScope", EditScope.Block);
    _showChanges             = ViewSettings.GetValue("ShowChanges", true);
    _highlightChanges        = ViewSettings.GetValue("HighlightChanges", true);
  }
  private void SettingsSave()
  {
    ViewSettings["Expression"]        = _textDocumentSource.Text;
    ViewSettings["FallbackType"]      = _textTypeFallback;
    ViewSettings["EditScope"]         = _editScopeApply;
    ViewSettings["ShowChanges"]       = _showChanges;
    ViewSettings["HighlightChanges"]  = _highlightChanges;
  }
  private void ExchangeLoad()
  {
    // The target column is shared with other panels through the view's panel exchange under
    // COL_TWO, falling back to the first selected column. It is assigned through the ColumnTarget
    // setter, so the parent is notified.
    ColumnTarget = _sourceColumnView.FromID(DocumentPage?.ViewCurrent?.PanelExchange.GetValue<uint?>("COL_TWO", DocumentPage == null ? null : PresenterHelper.FirstSelectedColumnID(DocumentPage.ViewCurrent)));
  }
  private void ExchangeSave()
  {
    var exchange = DocumentPage?.ViewCurrent?.PanelExchange;
    
    if(exchange != null)
    {
      // Stores the column ID, or null when no target column is chosen.
      exchange.SetValue("COL_TWO", _columnTarget?.Column.ID);
    }
  }
}
