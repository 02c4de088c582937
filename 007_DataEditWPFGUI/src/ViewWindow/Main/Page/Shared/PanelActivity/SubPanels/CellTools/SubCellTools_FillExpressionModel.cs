/*
 * View model for a panel that fills one grid column from a user-written expression. The expression
 * text lives in an AvalonEdit document, and the target column, fallback type, scope and preview
 * flags are kept alongside it. Text edits and property changes call SubPanelChanged on the parent
 * cell-tools panel. Previews and execution each build a fill processor from the text, turning each
 * source part of the text into a bracketed token. Settings persist through ViewSettings, and the
 * target column is shared with other panels through PanelExchange under "COL_TWO".
 */
using WelmeLio.Core.Text.Serialisation.Scripting.Interfaces;
using WelmeLio.Core.Text.Serialisation.Scripting.Parser;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using ICSharpCode.AvalonEdit.Document;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.EditCell;
using DataEdit.Engine.Actions.Direct.EditCell.FillProcessor;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Helper;
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect.Effects;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Helper;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.Expression.Helper;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.CellTools
{
    public class SubCellTools_FillExpressionModel : BasePanelActivitySubModel
    {
        #region Fields

        /// <summary>
        /// Holds the expression text that CreateProcessor parses, and receives text from both
        /// insert commands.
        /// </summary>
        private readonly TextDocument _textDocumentSource = new TextDocument();

        private readonly IColumnCollection _sourceColumns;

        private readonly ColumnItemCollection _sourceColumnView;

        /// <summary>
        /// Display list of every TextType value, used to choose the fallback type.
        /// </summary>
        private readonly List<ListEntry<TextType>> _textTypes;

        private ColumnItem _columnTarget;

        private TextType _textTypeFallback;

        private bool _showChanges = true;
        private bool _highlightChanges = true;

        /// <summary>
        /// Decides both the rows the preview processor is initialised over and the scope of the
        /// executed command.
        /// </summary>
        private EditScope _editScopeApply;

        /// <summary>
        /// Processor used by the preview effect, swapped only through the Processor setter so the
        /// old one is finalised first.
        /// </summary>
        private IFillProcessor _fillProcessor;

        /// <summary>
        /// Caret and selection of the editor, set from the view; the insert commands read them to
        /// decide where text goes.
        /// </summary>
        private int _intSourcePosition;

        private int _intSourceSelStart;

        private int _intSourceSelLength;

        private RelayCommand _cmdCommandInsert;
        private RelayCommand _cmdVariableInsert;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// SettingsLoad runs before TextChanged is subscribed, so loading the saved expression does
        /// not notify the parent panel.
        /// </summary>
        public SubCellTools_FillExpressionModel(IActivityPanel parentPanel)
            : base(parentPanel)
        {
            SettingsLoad();

            // A size limit of zero keeps no undo history for the expression editor.
            _textDocumentSource.UndoStack.SizeLimit = 0;
            _textDocumentSource.TextChanged += _textDocumentSource_TextChanged;

            _textTypes = Enum<TextType>.GetDisplayList().ToList();

            _sourceColumns = GridView?.DocumentView?.DataView.Columns;
            _sourceColumnView = new ColumnItemCollection(true)
                { SourceColumns = _sourceColumns };

            // Must follow creation of _sourceColumnView, because ExchangeLoad resolves the column
            // ID through it.
            ExchangeLoad();

            // Replaces the scope loaded from settings: a block selection starts the panel in
            // Selection scope, otherwise in Document scope.
            _editScopeApply = GridView.Selection.IsBlock() ? EditScope.Selection : EditScope.Document;

            EnvironmentHelper.InDesignMode();
        }

        protected override void DisposeObject()
        {
            // Going through the setter finalises the current processor against the data view
            // before the panel is released.
            Processor = null;

            _textDocumentSource.TextChanged -= _textDocumentSource_TextChanged;

            _sourceColumnView.SourceColumns = null;

            base.DisposeObject();
        }

        #endregion Constructors

        #region Properties

        public override string Title => "Fill Expression";

        public TextDocument TextDocument => _textDocumentSource;

        public ColumnItemCollection ColumnsView => _sourceColumnView;

        public ColumnItem ColumnTarget
        {
            get => _columnTarget;
            set => this.SetAndNotifyChanging(ref _columnTarget, value, nameof(ColumnTarget), NotifyParent);
        }

        public TextType TypeFallback
        {
            get => _textTypeFallback;
            set => this.SetAndNotifyChanging(ref _textTypeFallback, value, nameof(TypeFallback), NotifyParent);
        }

        public EditScope ApplyScope
        {
            get => _editScopeApply;
            set => this.SetAndNotifyChanging(ref _editScopeApply, value, nameof(ApplyScope), NotifyParent);
        }

        public bool ShowChanges
        {
            get => _showChanges;
            set => this.SetAndNotifyChanging(ref _showChanges, value, nameof(ShowChanges), NotifyParent);
        }

        public bool HighlightChanges
        {
            get => _highlightChanges;
            set => this.SetAndNotifyChanging(ref _highlightChanges, value, nameof(HighlightChanges), NotifyParent);
        }

        public IEnumerable<ListEntry<TextType>> TextTypes => _textTypes;

        /// <summary>
        /// The setter does nothing when the same instance is assigned again. Otherwise it finalises
        /// the old processor and initialises the new one over an inclusive row range. With Document
        /// scope and 10 rows the range is 0 to 9. With Selection scope it is the selection's top
        /// and bottom rows.
        /// </summary>
        private IFillProcessor Processor
        {
            get => _fillProcessor;
            set
            {
                if (!Equals(_fillProcessor, value))
                {
                    var viewSource = GridView?.DocumentView?.DataView;

                    _fillProcessor?.Finalise(viewSource);
                    _fillProcessor = value;

                    if (_fillProcessor != null)
                    {
                        int rowStart;
                        int rowEnd;

                        if (_editScopeApply == EditScope.Document)
                        {
                            rowStart = 0;
                            rowEnd = viewSource.Rows.Count - 1;
                        }
                        else
                        {
                            rowStart = GridView.Selection.Bounds.TopRow;
                            rowEnd = GridView.Selection.Bounds.BottomRow;
                        }

                        _fillProcessor.Initialise(viewSource, rowStart, rowEnd);
                    }
                }
            }
        }

        public int SourcePosition
        {
            get => _intSourcePosition;
            set => this.SetAndNotify(ref _intSourcePosition, value, nameof(SourcePosition));
        }

        public int SourceSelectionStart
        {
            get => _intSourceSelStart;
            set => this.SetAndNotify(ref _intSourceSelStart, value, nameof(SourceSelectionStart));
        }

        public int SourceSelectionLength
        {
            get => _intSourceSelLength;
            set => this.SetAndNotify(ref _intSourceSelLength, value, nameof(SourceSelectionLength));
        }

        #endregion Properties

        #region Command - Insert

        public ICommand CommandInsertCommand =>
            _cmdCommandInsert ??=
                new RelayCommand(ActionCommandInsert, CanCommandInsert);

        public ICommand VariableInsertVariable =>
            _cmdVariableInsert ??=
                new RelayCommand(ActionVariableInsert, CanVariableInsert);

        /// <summary>
        /// Looks up a template by the string parameter and ignores names with no template. A
        /// non-empty selection is replaced; otherwise the template goes in at the caret.
        /// </summary>
        private void ActionCommandInsert(object objParam)
        {
            var strInsert = ExpressionTemplate.GetTemplate(objParam.GetParameter(string.Empty));

            if (strInsert != null)
            {
                if (_intSourceSelLength > 0)
                {
                    _textDocumentSource.Replace(_intSourceSelStart, _intSourceSelLength, strInsert);
                }
                else
                {
                    _textDocumentSource.Insert(_intSourcePosition, strInsert);
                }
            }
        }

        private bool CanCommandInsert(object objParam)
        {
            return true;
        }

        /// <summary>
        /// A column parameter gives its display name, and the strings "Index", "Prev" and "Next"
        /// replace it with fixed tokens. The result is wrapped in "&lt;%" and "%&gt;" markers, so
        /// column "Price" inserts "&lt;%Price%&gt;". An empty result inserts nothing.
        /// </summary>
        private void ActionVariableInsert(object objParam)
        {
            var strInsert = string.Empty;
            var column = objParam.GetParameter(default(ColumnItem));
            if (column != null)
            {
                strInsert = column.DisplayName;
            }

            switch (objParam.GetParameter(string.Empty))
            {
            // Index, Prev and Next become the column tokens "#1", "-1" and "+1" inside the markers.
            case "Index":
                strInsert = "#1";
                break;
            case "Prev":
                strInsert = "-1";
                break;
            case "Next":
                strInsert = "+1";
                break;
            }

            if (!string.IsNullOrEmpty(strInsert))
            {
                if (_intSourceSelLength > 0)
                {
                    _textDocumentSource.Replace(_intSourceSelStart, _intSourceSelLength, $"<%{strInsert}%>");
                }
                else
                {
                    _textDocumentSource.Insert(_intSourcePosition, $"<%{strInsert}%>");
                }
            }
        }

        private bool CanVariableInsert(object objParam)
        {
            return true;
        }

        #endregion Command - Insert

        #region Activity Panel - Event Handlers

        /// <summary>
        /// Without a target column nothing runs. The command receives its own new processor,
        /// separate from the one held for the preview.
        /// </summary>
        protected override void PANEL_ActionExecute(object objParam)
        {
            if (_columnTarget == null)
            {
                return;
            }

            var pageData = DocumentPage;

            var cmdFillExpression = new CmdActionCellsFillProcess
            {
                ApplyScope = _editScopeApply,
                FillColumn = _columnTarget.Column,
                Processor = CreateProcessor()
            };

            pageData?.StartCommandAction(cmdFillExpression);
        }

        /// <summary>
        /// Checks run cheapest first. Selection scope with an empty selection is refused, since
        /// there would be no rows to fill.
        /// </summary>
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

            if (_editScopeApply == EditScope.Selection && GridView.Selection.IsEmpty())
            {
                return false;
            }

            return CmdActionCellsFillProcess.CanExecute(DocumentPage.ActionContext, objParam);
        }

        private void _textDocumentSource_TextChanged(object sender, EventArgs e)
        {
            (Parent as PanelActivityToolsCellModel)?.SubPanelChanged();
        }

        /// <summary>
        /// The signature fits the change callback of SetAndNotifyChanging. The property name and
        /// old value are not used, because any change just asks the parent to refresh.
        /// </summary>
        private void NotifyParent(string propertyName, object oldValue)
        {
            (Parent as PanelActivityToolsCellModel)?.SubPanelChanged();
        }

        public override ICellPresentEffect CreatePreviewEffect()
        {
            return new FillHighlightEffect(GridView?.DocumentView?.DataView);
        }

        /// <summary>
        /// Each call rebuilds the processor from the current text and assigns it, which finalises
        /// the previous one. A null Selection means the whole document. In Selection scope the
        /// effect gets a new CellSelection built from the grid's. Returns false for any effect that
        /// is not a FillHighlightEffect.
        /// </summary>
        public override bool UpdatePreviewEffect(ICellPresentEffect cellPresentEffect)
        {
            if (cellPresentEffect is FillHighlightEffect effectFill)
            {
                Processor = CreateProcessor();

                effectFill.FillColumn = _columnTarget?.Column;
                effectFill.Processor = Processor;
                effectFill.Selection =
                    _editScopeApply == EditScope.Document ?
                        null :
                        new CellSelection(GridView.Selection);
                effectFill.ShowChanges = _showChanges;
                effectFill.HighlightChanges = _highlightChanges;

                return true;
            }

            return false;
        }

        /// <summary>
        /// While active, updates to the column list are held, and they are released when it becomes
        /// inactive.
        /// </summary>
        public override void OnBackgroundUpdate(bool active)
        {
            if (active)
            {
                _sourceColumnView.UpdatesHold();
            }
            else
            {
                _sourceColumnView.UpdatesRelease();
            }
        }

        #endregion Activity Panel - Event Handlers

        #region Activity Panel

        /// <summary>
        /// Persists view settings and writes the target column to the exchange.
        /// </summary>
        public override void SaveSettings()
        {
            SettingsSave();
            ExchangeSave();
        }

        #endregion Activity Panel

        #region Private Methods

        /// <summary>
        /// Source parts of the parsed text are wrapped in square brackets and the other parts are
        /// copied unchanged. If "&lt;%Price%&gt; * 2" splits into the source part "Price" and the
        /// text " * 2", the expression becomes "[Price] * 2". The region of the data document is
        /// passed on to the processor.
        /// </summary>
        private IFillProcessor CreateProcessor()
        {
            var strExpression = new System.Text.StringBuilder();

            foreach (var strPart in new TokenParserDirectASP().GetStringParts(_textDocumentSource.Text))
            {
                if (strPart.PartType == ParsedPart.Type.Source)
                {
                    strExpression.Append('[');
                }

                strExpression.Append(strPart.Content);

                if (strPart.PartType == ParsedPart.Type.Source)
                {
                    strExpression.Append(']');
                }
            }

            return new FillProcessor_Expression(
                strExpression.ToString(),
                _textTypeFallback,
                DocumentPage?.DataDocument?.DocumentRegion);
        }

        /// <summary>
        /// Writes the fields directly, so nothing is notified during construction. The defaults are
        /// empty text, TextType.None, Document scope and both preview flags on.
        /// </summary>
        private void SettingsLoad()
        {
            _textDocumentSource.Text = ViewSettings.GetValue("Expression", string.Empty);
            _textTypeFallback = ViewSettings.GetValue("FallbackType", TextType.None);
            _editScopeApply = ViewSettings.GetValue("EditScope", EditScope.Document);
            _showChanges = ViewSettings.GetValue("ShowChanges", true);
            _highlightChanges = ViewSettings.GetValue("HighlightChanges", true);
        }

        private void SettingsSave()
        {
            ViewSettings["Expression"] = _textDocumentSource.Text;
            ViewSettings["FallbackType"] = _textTypeFallback;
            ViewSettings["EditScope"] = _editScopeApply;
            ViewSettings["ShowChanges"] = _showChanges;
            ViewSettings["HighlightChanges"] = _highlightChanges;
        }

        /// <summary>
        /// Reads a nullable column ID under "COL_TWO", falling back to the first selected column's
        /// ID, and maps it to an item in the column view. It assigns through ColumnTarget, so the
        /// parent is notified.
        /// </summary>
        private void ExchangeLoad()
        {
            var panelExchange = DocumentPage?.ViewCurrent?.PanelExchange;

            ColumnTarget = _sourceColumnView.FromID(panelExchange?.GetValue<uint?>("COL_TWO", DocumentPage?.ViewCurrent.FirstSelectedColumnID()));
        }

        /// <summary>
        /// Nothing is stored when no exchange exists. Without a target column, null is stored.
        /// </summary>
        private void ExchangeSave()
        {
            var panelExchange = DocumentPage?.ViewCurrent?.PanelExchange;
            if (panelExchange == null)
            {
                return;
            }

            panelExchange.SetValue("COL_TWO", _columnTarget?.Column.ID);
        }

        #endregion Private Methods
    }
}
