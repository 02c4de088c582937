/*
 * Keeps one editable text value in step with the cells selected in the grid. On selection,
 * document or data-view changes it first writes any pending edit back (ControlToSource) and then
 * reloads the value common to the selected cells (SourceToControl). The value is shown in a viewer
 * chosen by CurrentViewerCode. While ShowChanges is on and the viewer can edit, a CellEditEffect
 * on the grid previews the edited text. The current search panel's match expression is forwarded
 * to the text viewer for highlighting, and _inUpdate stops async-action notifications from
 * re-entering the load and commit steps while this class's own commit runs.
 */
using DataEdit.Engine.Actions.Direct.Auto;
using DataEdit.Engine.Actions.Interface;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.Messages.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect;
using DataEdit.WPFGUI.ViewWindow.Main.PanelSub.Effects;
using DataEdit.WPFGUI.ViewWindow.Main.PanelSub.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.PanelSub.SubPanels.CellView;
using DataEdit.WPFGUI.ViewWindow.Main.PanelSub.SubPanels.CellView.Interface;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSub
{
    public class PanelCellViewModel : BasePanelSubModel
    {
        /// <summary>
        /// Selection captured by the last SourceToControl; it stays null until the first load,
        /// which HaveSource relies on.
        /// </summary>
        private CellSelection _selectionCurrent;
        /// <summary>
        /// Cells to write back to; it is set only when the loaded selection is non-empty and
        /// cleared by every ControlToSource, so a second commit without a reload writes nothing.
        /// </summary>
        private CellIteratorSource _iteratorCurrent;
        /// <summary>
        /// Cached result of ValueChanged; null means it must be recomputed from _sourceValue and
        /// _currentValue.
        /// </summary>
        private bool? _valueChanged;
        /// <summary>
        /// True only while ControlToSource is running its commit command; OnAsyncAction ignores
        /// notifications during that time.
        /// </summary>
        private bool _inUpdate;
        private string _cellViewerCode;
        private ICellViewer _cellViewerCurrent;
        private PanelActivitySearchModel _searchPanel;
        private IDocumentView _gridViewCurrent;
        private CellEditEffect _cellEditEffect;
        /// <summary>
        /// Value as loaded from the selection; it is empty when the selection is empty or the cells
        /// hold different values.
        /// </summary>
        private string _sourceValue = string.Empty;
        /// <summary>
        /// Text as edited in the viewer, pushed in through UpdateCurrentValue.
        /// </summary>
        private string _currentValue = string.Empty;
        private string _editorHighlightCode = string.Empty;
        private bool _showChanges = true;

        public PanelCellViewModel(IViewModel modelZone) : base(modelZone)
        {
            // This assigns the field directly, so no preview is opened during construction.
            SettingsLoad();

            EnvironmentHelper.InDesignMode();
            ScopedMediator.Register<MsgSelectionChange>(this, SelectionChanged_Handler);

            // The search panel is hooked at construction so highlighting works before any document
            // event arrives.
            this.SearchPanel = this.ViewPage?.PanelCurrent as PanelActivitySearchModel;
        }
        /// <summary>
        /// Dispose order: save settings, remove the preview from the grid, commit any pending edit,
        /// then unhook the search panel and drop the viewer (a null code hits the default case and
        /// sets CurrentViewer to null).
        /// </summary>
        protected override void DisposeObject()
        {
            SettingsSave();
            Preview_Close();
            ControlToSource();
            EnvironmentHelper.InDesignMode();

            this.SearchPanel = null;
            this.CurrentViewerCode = null;

            base.DisposeObject();
        }

        protected override void OnDocumentChanging()
        {
            // The preview is removed and the pending edit is committed against the document that
            // is being left, before it changes.
            Preview_Close();
            ControlToSource();
            base.OnDocumentChanging();
        }
        protected override void OnDocumentChanged()
        {
            // The text editor is picked only when no viewer has been chosen yet and there is a
            // document view to show.
            if (
                (this.CurrentViewer == null)
                && (this.DocumentView != null)
                )
            {
                // default preview
                this.CurrentViewerCode = "text_editor";
            };
            SourceToControl();
            Preview_Sync(); // update preview in case the document is locked.

            this.SearchPanel = this.ViewPage?.PanelCurrent as PanelActivitySearchModel;

            base.OnDocumentChanged();
        }
        protected override void OnDataViewChanged()
        {
            // Order matters: close on the old view, commit the edit to it, then load from and
            // preview on the new view.
            Preview_Close();        // close preview on old data view.
            ControlToSource();
            SourceToControl();
            Preview_Sync();         // Open preview on new data view.

            this.SearchPanel = this.ViewPage?.PanelCurrent as PanelActivitySearchModel;

            base.OnDataViewChanged();
        }
        protected override void OnActivityPanelChanged()
        {
            this.SearchPanel = this.ViewPage?.PanelCurrent as PanelActivitySearchModel;
            base.OnActivityPanelChanged();
        }
        protected override void OnAsyncAction(ExecutionType execution)
        {
            // Async start commits the pending edit before the action runs; completion reloads the
            // cells, which the action may have changed.
            if (!_inUpdate)
                switch (execution)
                {
                    case ExecutionType.Start:
                    case ExecutionType.AsyncStart:
                        ControlToSource();
                        break;
                    case ExecutionType.Complete:
                        SourceToControl();
                        this.RaisePropertyChanged(nameof(this.TextReadOnly));   // The document is now in use.
                        break;
                    default:
                        break;
                };
            base.OnAsyncAction(execution);
        }

        public PanelActivitySearchModel SearchPanel 
        {
            get { return _searchPanel; }
            private set
            {
                // The handler is moved from the old panel to the new one, so at most one search
                // panel ever drives highlighting.
                if (!object.Equals(_searchPanel, value))
                {
                    if (_searchPanel != null)
                    {
                        _searchPanel.SearchChanged -= _searchPanel_SearchChanged;
                    };
                    _searchPanel = value;
                    if (_searchPanel != null)
                    {
                        _searchPanel.SearchChanged += _searchPanel_SearchChanged;
                    };
                    UpdateHighlight();
                    RaisePropertyChanged(nameof(this.SearchPanel));
                };
            }
        }

        public ICellViewer CurrentViewer 
        {
            get { return _cellViewerCurrent; }
            private set
            {
                if (!object.Equals(_cellViewerCurrent, value))
                {
                    _ = _cellViewerCurrent;
                    _cellViewerCurrent = value;
                    if (_cellViewerCurrent != null)
                    {
                        // A newly chosen viewer starts with the text currently being edited, not
                        // the source value, so switching viewers keeps unsaved edits.
                        _cellViewerCurrent.CellValue = _currentValue;
                    };
                    UpdateHighlight();
                    RaisePropertyChanged(nameof(this.CurrentViewer));
                    RaisePropertyChanged(nameof(this.CanEdit));
                    RaisePropertyChanged(nameof(this.HighlightingEnabled));
                    // CanEdit depends on the viewer, so the preview is reopened or closed to
                    // match.
                    Preview_Sync();
                };
            }
        }
        public string CurrentViewerCode
        {
            get { return _cellViewerCode; }
            set
            {
                // SetAndNotify is true only when the code actually changed; any code other than
                // the two known ones, including null, leaves no viewer.
                if (SetAndNotify(ref _cellViewerCode, value))
                {
                    ICellViewer pv = null;
                    switch (_cellViewerCode)
                    {
                        case "text_editor":
                            {
                                pv = new CellViewTextModel(this);
                            }
                            break;
                        case "html_viewer":
                            {
                                pv = new CellViewHTMLModel(this);
                            }
                            break;
                        default:
                            break;
                    };
                    CurrentViewer = pv;
                }
            }
        }
        public string CurrentHighlightingCode
        {
            get { return _editorHighlightCode; }
            set
            {
                this.SetAndNotify(ref _editorHighlightCode, value);
            }
        }
        public bool HighlightingEnabled
        {
            get
            {
                // Highlighting is offered only by the text viewer, matching UpdateHighlight.
                return this.CurrentViewer is CellViewTextModel;
            }
        }
        public bool TextReadOnly
        {
            get
            {
                return this.DocumentPage.DocumentLocked;
            }
        }
        public bool HaveSource
        {
            get 
            {
                if (_selectionCurrent == null)
                    return false;
                else
                    return !_selectionCurrent.IsEmpty();
            }
        }
        public bool ValueChanged
        {
            get
            {
                // Computed on demand and cached; for example source "abc" and current "abd" gives
                // true until the next load or commit resets it.
                if(!_valueChanged.HasValue)
                    _valueChanged = !_sourceValue.NullEquals(_currentValue, StringComparison.CurrentCulture);
                return _valueChanged.Value;
            }
        }
        public bool ShowChanges
        {
            get { return _showChanges; }
            set
            {
                // Toggling takes effect immediately by opening or closing the grid preview.
                if(SetAndNotify(ref _showChanges, value))
                {
                    Preview_Sync();
                };
            }
        }

        public bool CanEdit
        {
            get
            {
                // With no viewer the panel is not editable.
                bool? can = this.CurrentViewer?.CanEdit;
                return (can ?? false);
            }
        }

        #region Commands
        // Command - Commit Changes
        public ICommand CommandCommitChanges
        {
            get { return _cmdCommitChanges ??= new RelayCommand(ActionCommitChanges, CanCommitChanges); }
        }
        private RelayCommand _cmdCommitChanges;
        // Command Action - Commit Changes
        private void ActionCommitChanges(object obj)
        {
            // The value is written to the cells and then reloaded, so the panel shows what the
            // grid holds after the commit command.
            ControlToSource();
            SourceToControl();
        }

        // Command Can Execute - Commit Changes
        private bool CanCommitChanges(object obj)
        {
            return this.ValueChanged;
        }

        // Command - Cancel Changes
        public ICommand CommandCancelChanges
        {
            get { return _cmdCancelChanges ??= new RelayCommand(ActionCancelChanges, CanCancelChanges); }
        }
        private RelayCommand _cmdCancelChanges;
        // Command Action - Cancel Changes
        private void ActionCancelChanges(object obj)
        {
            // Reloading from the selection discards the edited text.
            SourceToControl();
        }

        // Command Can Execute - Cancel Changes
        private bool CanCancelChanges(object obj)
        {
            // Commit and Cancel both become available only once the text differs from the loaded
            // value.
            return this.ValueChanged;
        }
        #endregion

        #region Event Handlers
        private void _searchPanel_SearchChanged(object sender, EventArgs e)
        {
            UpdateHighlight();
        }
        #endregion


        #region Messages Handlers
        private bool SelectionChanged_Handler(object sender, MsgSelectionChange message)
        {
            // Only selection changes raised by this panel's own page are handled; the old
            // selection's edit is committed before the new one is read.
            if (sender != this.ViewPage) return false;
            ControlToSource();
            SourceToControl();
            return true;
        }
        #endregion

        /// <summary>
        /// Called by the viewers as the user types. It clears the cached ValueChanged and moves the
        /// preview to the new text without touching the cells.
        /// </summary>
        internal void UpdateCurrentValue(string newValue)
        {
            _currentValue = newValue;
            _valueChanged = null;
            Preview_Update();
        }
        
        private void UpdateHighlight()
        {
            if (_cellViewerCurrent is CellViewTextModel pvtext)
            {
                // A null expression is passed when no search panel is active.
                pvtext.UpdateHighlight(_searchPanel?.GetMatchExpression());
            }
        }

        /// <summary>
        /// Loads the value shared by all selected cells. The loop stops at the second distinct
        /// value: for cells "a", "a", "b" the set reaches {"a","b"}, so the source stays empty; for
        /// "a", "a" it becomes "a". A null cell value becomes empty.
        /// </summary>
        private void SourceToControl()
        {
            // Without a page nothing is loaded, and the current value and iterator are left as
            // they were.
            if (this.ViewPage == null)
                return;

            _sourceValue = string.Empty;
            _selectionCurrent = this.ViewPage.Selection;
            if(!_selectionCurrent.IsEmpty())
            {
                HashSet<string> values = new HashSet<string>();

                ICellSource cellData = this.DocumentView.DataView;
            
                // The iterator is kept so ControlToSource later writes to exactly these cells.
                _iteratorCurrent = _selectionCurrent.CreateIteratorSource(cellData);
                foreach (var cell in _iteratorCurrent.Cells())
                {
                    string textCell = cellData[cell.Row, cell.Column];
                    values.Add(textCell);
                    if(values.Count > 1) 
                        break;
                }

                if (values.Count == 1)
                {
                    _sourceValue = values.First() ?? string.Empty;
                };
            };

            _currentValue = _sourceValue;
            // A fresh load is by definition unchanged.
            _valueChanged = false;

            if (_cellViewerCurrent != null)
            {
                _cellViewerCurrent.CellValue = _currentValue;
            };

            RaisePropertyChanged(nameof(HaveSource));
        }
        /// <summary>
        /// Writes the edited text to every cell of the loaded selection as one commit command, but
        /// only when the text changed and an iterator exists. Afterwards the edited value becomes
        /// the new source and the iterator is dropped, whether or not anything was written.
        /// </summary>
        private void ControlToSource()
        {
            if (this.ValueChanged)
            {
                if (_iteratorCurrent != null)
                {
                    try
                    {
                        // The flag keeps OnAsyncAction from re-entering ControlToSource or
                        // SourceToControl while the command runs; finally clears it even if the
                        // command throws.
                        _inUpdate = true;
                        if (this.ViewPage != null)
                        {
                            CmdActionEditCellCommit cmd = new CmdActionEditCellCommit()
                            {
                                Cells = _iteratorCurrent
                            };

                            var container = this.DocumentContainer;
                            // With no container the command is skipped, but the state below is
                            // still reset.
                            container?.DocumentCurrent.ProcessCommandAction(cmd, _currentValue);
                        };
                    }
                    finally
                    {
                        _inUpdate = false;
                    };
                };
            };
            _iteratorCurrent = null;
            _sourceValue = _currentValue;
            _valueChanged = false;
        }


        /// <summary>
        /// The preview is shown only while changes are to be shown and the viewer allows editing.
        /// </summary>
        private void Preview_Sync()
        {
            if (_showChanges && this.CanEdit)
                Preview_Open();
            else
                Preview_Close();
        }

        private void Preview_Open()
        {
            // The grid is remembered so Preview_Close removes the effect from the same grid even
            // after ViewPage has changed.
            _gridViewCurrent = this.ViewPage;
            if (_gridViewCurrent == null)
            {
                // Prevue Feature not available.
                return;
            };

            _cellEditEffect = new CellEditEffect(_gridViewCurrent);
            _gridViewCurrent.CellEffects.Add(_cellEditEffect);
            _gridViewCurrent.RedrawAll();
            // The effect is seeded with the current text; Preview_Update then keeps it in step.
            _cellEditEffect.SelectText = _currentValue;
        }
        private void Preview_Close()
        {
            if(_gridViewCurrent != null)
            {
                // The effect is removed by type rather than by the stored instance.
                _gridViewCurrent.CellEffects.Remove<CellEditEffect>();
                _gridViewCurrent.RedrawAll();
                _gridViewCurrent = null;
                _cellEditEffect = null;
            };
        }
        private void Preview_Update()
        {
            if (_cellEditEffect != null)
            {
                _cellEditEffect.SelectText = this._currentValue;
            };
        }
        private void SettingsLoad()
        {
            // Defaults to showing changes when the setting has not been stored.
            _showChanges = ViewSettings.GetValue<bool>("ShowChanges", true);
        }
        private void SettingsSave()
        {
            ViewSettings["ShowChanges"] = _showChanges;
        }
    }
}
