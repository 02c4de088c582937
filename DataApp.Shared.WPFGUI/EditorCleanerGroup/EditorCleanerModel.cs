using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Events;
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Shared;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.WPFGUI.EditorCleanerGroup.Mapper;
using DataApp.Shared.WPFGUI.Model;
using DataApp.Shared.WPFGUI.Model.Interface;
using DataApp.Shared.WPFGUI.Shared.Interface;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.Messages;

namespace DataApp.Shared.WPFGUI.EditorCleanerGroup
{
    /// <summary>
    /// The cleaner editor page: the rules of one held cleaner, with clipboard, duplicate, delete,
    /// move and undo commands on the rule selected. The window that holds the page is told of
    /// changes, saves and the close, so the jobs that use the cleaner stay in step.
    /// </summary>
    public class EditorCleanerModel : BaseComponentViewModel, IStreamPage, ICleanerContainer, IOpenCleanerRef
    {
        /// <summary>
        /// The clipboard format of copied cleaner rules (a cleaner holding them, as JSON).
        /// </summary>
        public const string CLIPBOARD_FORMAT = "DataApp.CleanerRules";

        private OpenCleanerHandle _cleanerHandle;
        private DataCleanRules _dataCleaner;
        private CleanRule_Base _selectedRule;
        private IEditorPanel _selectedRuleEditor;
        private string _snapshot;
        private bool _changing;
        private string _title = string.Empty;

        private readonly Stack<string> _undoSnapshots = new Stack<string>();
        private readonly Stack<string> _redoSnapshots = new Stack<string>();

        private RelayCommand _cmdCut;
        private RelayCommand _cmdCopy;
        private RelayCommand _cmdPaste;
        private RelayCommand _cmdDuplicate;
        private RelayCommand _cmdDelete;
        private RelayCommand _cmdUndo;
        private RelayCommand _cmdRedo;
        private RelayCommand _cmdMoveUp;
        private RelayCommand _cmdMoveDown;

        public EditorCleanerModel(ZoneBase modelZone) : base(modelZone)
        {
        }

        protected override void DisposeObject()
        {
            CleanerHandle = null;
            SetCleaner(null);

            base.DisposeObject();
        }

        #region Cleaner

        /// <summary>
        /// The hold on the cleaner edited; the editor owns it and disposes the one it replaces.
        /// Setting null keeps the cleaner, so a cleaner saved under a new name can be held anew.
        /// </summary>
        public OpenCleanerHandle CleanerHandle
        {
            get => _cleanerHandle;
            set
            {
                if (ReferenceEquals(_cleanerHandle, value)) return;

                _cleanerHandle?.Dispose();
                _cleanerHandle = value;

                if (_cleanerHandle?.DataCleaner != null && !ReferenceEquals(_cleanerHandle.DataCleaner, _dataCleaner))
                {
                    SetCleaner(_cleanerHandle.DataCleaner);
                    _undoSnapshots.Clear();
                    _redoSnapshots.Clear();
                    SelectedRule = null;
                }

                RaisePropertyChanged(nameof(CleanerHandle));
                RaisePropertyChanged(nameof(DataCleaner));
                RaisePropertyChanged(nameof(Rules));
                UpdateTitle();
            }
        }

        public DataCleanRules DataCleaner => _dataCleaner;

        /// <summary>
        /// The job reference an embedded cleaner was opened for; the open cleaner list reports
        /// the page by it, or by its file.
        /// </summary>
        public Guid? ReferenceID => _cleanerHandle?.ReferenceID;

        /// <summary>
        /// Whether the cleaner is the copy embedded in a job, which is saved through the job.
        /// </summary>
        public bool IsEmbedded()
        {
            return _cleanerHandle?.IsEmbedded ?? false;
        }

        /// <summary>
        /// The rules of the cleaner in the order they run: row selectors, then cell rules.
        /// </summary>
        public IReadOnlyList<CleanRule_Base> Rules
        {
            get
            {
                if (_dataCleaner == null) return new List<CleanRule_Base>();

                return _dataCleaner.RowSelectors.Cast<CleanRule_Base>().Concat(_dataCleaner.CellOperators).ToList();
            }
        }

        public CleanRule_Base SelectedRule
        {
            get => _selectedRule;
            set
            {
                if (SetAndNotify(ref _selectedRule, value))
                {
                    _selectedRuleEditor = CleanerViewMapper.CreateEditorViewModel<CleanRule_Base, IEditorPanel>(this, value);
                    RaisePropertyChanged(nameof(SelectedRuleEditor));
                }
            }
        }

        /// <summary>The editor of the selected rule's settings (CleanerRuleEditorModel).</summary>
        public IEditorPanel SelectedRuleEditor => _selectedRuleEditor;

        /// <summary>Makes an edit of the selected rule's settings as a change of the rules (kept for undo).</summary>
        public void EditRule(Action edit)
        {
            Change(() =>
            {
                edit();
                return _selectedRule;
            });
        }

        private IStreamPageContainer PageContainer => Zone?.Locate<IStreamPageContainer>();

        #endregion

        #region IStreamPage

        public string Class => "Cleaner";

        public string Name => _dataCleaner?.Name ?? string.Empty;

        public string FileName => _dataCleaner?.FileName ?? string.Empty;

        public string Title
        {
            get => _title;
            private set => SetAndNotify(ref _title, value);
        }

        public bool ShowClose => true;

        public void UpdateTitle()
        {
            string strName = string.IsNullOrEmpty(_dataCleaner?.FileName) ? Name : System.IO.Path.GetFileName(_dataCleaner.FileName);
            Title = Document_HasChanged() ? strName + "*" : strName;
        }

        public void ShowGuide()
        {
        }

        public bool Document_HasChanged()
        {
            return _dataCleaner?.HasChanged() ?? false;
        }

        /// <summary>
        /// An embedded cleaner is saved through its job; any other is saved to its file, or to
        /// one the user picks when it has none.
        /// </summary>
        public bool Document_Save()
        {
            if (_dataCleaner == null) return false;

            IStreamPageContainer pageContainer = PageContainer;
            if (pageContainer != null && pageContainer.CleanerSaving(this))
            {
                UpdateTitle();
                return true;
            }

            if (IsEmbedded()) return false;
            if (!_dataCleaner.CanAutoSave) return Document_SaveAs();

            _dataCleaner.Save();
            pageContainer?.CleanerSaved(this);
            pageContainer?.CleanerChanged(this);
            UpdateTitle();
            return true;
        }

        public bool Document_CanSave()
        {
            return _dataCleaner != null && Document_HasChanged();
        }

        public bool Document_SaveAs()
        {
            if (_dataCleaner == null) return false;

            var msgSaveFile = new MsgShowSaveFile
            {
                Title = "Save Data Cleaner",
                Filter = "Data Cleaner (*.dataclean)|*.dataclean|All Files (*.*)|*.*",
                FileName = string.IsNullOrEmpty(_dataCleaner.FileName) ? _dataCleaner.Name + DataCleanRules.FILE_EXTENSION : _dataCleaner.FileName,
            };

            if (!ZoneApplication.Current.Mediator.SendOne(this, msgSaveFile) || !msgSaveFile.Proceed) return false;

            string strOldFile = _dataCleaner.FileName;
            bool bEmbedded = IsEmbedded();

            // A copy saved from an embedded cleaner becomes a cleaner of its own; the job keeps
            // its embedded copy as it was.
            if (bEmbedded) SetCleaner(_dataCleaner.Clone());

            _dataCleaner.SaveAs(msgSaveFile.FileName);

            IStreamPageContainer pageContainer = PageContainer;
            if (pageContainer != null && (bEmbedded || !string.Equals(strOldFile, _dataCleaner.FileName, StringComparison.OrdinalIgnoreCase)))
            {
                // Released here so that the page container holds the cleaner under its new file;
                // with no page container the handle, which its window shares, is kept.
                CleanerHandle = null;
            }

            pageContainer?.CleanerSaved(this);
            pageContainer?.CleanerChanged(this);

            UpdateTitle();
            return true;
        }

        public bool Document_CanSaveAs()
        {
            return _dataCleaner != null;
        }

        public void Document_Close()
        {
            PageContainer?.CleanerClosing(this);
        }

        #endregion

        #region Commands

        public ICommand CommandCut => _cmdCut ?? (_cmdCut = new RelayCommand(ActionCut, CanSelected));

        public ICommand CommandCopy => _cmdCopy ?? (_cmdCopy = new RelayCommand(ActionCopy, CanSelected));

        /// <summary>
        /// Pastes the copied rules after the rule selected; the parameter "top" or "bottom" pastes
        /// them at the start or the end of their list.
        /// </summary>
        public ICommand CommandPaste => _cmdPaste ?? (_cmdPaste = new RelayCommand(ActionPaste, CanPaste));

        public ICommand CommandDuplicate => _cmdDuplicate ?? (_cmdDuplicate = new RelayCommand(ActionDuplicate, CanSelected));

        public ICommand CommandDelete => _cmdDelete ?? (_cmdDelete = new RelayCommand(ActionDelete, CanSelected));

        public ICommand CommandUndo => _cmdUndo ?? (_cmdUndo = new RelayCommand(ActionUndo, CanUndo));

        public ICommand CommandRedo => _cmdRedo ?? (_cmdRedo = new RelayCommand(ActionRedo, CanRedo));

        public ICommand CommandMoveUp => _cmdMoveUp ?? (_cmdMoveUp = new RelayCommand(ActionMoveUp, CanMoveUp));

        public ICommand CommandMoveDown => _cmdMoveDown ?? (_cmdMoveDown = new RelayCommand(ActionMoveDown, CanMoveDown));

        private bool CanSelected(object objParam)
        {
            return _dataCleaner != null && _selectedRule != null && ListOf(_selectedRule) != null;
        }

        private void ActionCut(object objParam)
        {
            ActionCopy(objParam);
            ActionDelete(objParam);
        }

        private void ActionCopy(object objParam)
        {
            DataCleanRules copied = DataCleanRules.CreateNew(false);
            AddToCopy(copied, _selectedRule);

            Clipboard.SetData(CLIPBOARD_FORMAT, copied.ToJson());
        }

        private bool CanPaste(object objParam)
        {
            return _dataCleaner != null && Clipboard.ContainsData(CLIPBOARD_FORMAT);
        }

        private void ActionPaste(object objParam)
        {
            DataCleanRules copied = DataCleanRules.FromJson(Clipboard.GetData(CLIPBOARD_FORMAT) as string ?? string.Empty);
            string strPosition = objParam as string;

            Change(() =>
            {
                CleanRule_Base lastPasted = null;
                foreach (RuleSelectionRow_Base rule in copied.RowSelectors)
                {
                    rule.ID = Guid.NewGuid();
                    lastPasted = Insert(_dataCleaner.RowSelectors, rule, strPosition);
                }
                foreach (RuleOperationCell_Base rule in copied.CellOperators)
                {
                    rule.ID = Guid.NewGuid();
                    lastPasted = Insert(_dataCleaner.CellOperators, rule, strPosition);
                }
                return lastPasted;
            });
        }

        private void ActionDuplicate(object objParam)
        {
            DataCleanRules copied = DataCleanRules.CreateNew(false);
            AddToCopy(copied, _selectedRule);
            copied = DataCleanRules.FromJson(copied.ToJson());

            Change(() =>
            {
                CleanRule_Base duplicate = copied.RowSelectors.Cast<CleanRule_Base>().Concat(copied.CellOperators).First();
                duplicate.ID = Guid.NewGuid();

                IList list = ListOf(_selectedRule);
                list.Insert(list.IndexOf(_selectedRule) + 1, duplicate);
                return duplicate;
            });
        }

        private void ActionDelete(object objParam)
        {
            Change(() =>
            {
                IList list = ListOf(_selectedRule);
                int intIndex = list.IndexOf(_selectedRule);
                list.RemoveAt(intIndex);

                // The rule that moved into the place of the one deleted is selected next.
                if (list.Count == 0) return null;
                return (CleanRule_Base)list[Math.Min(intIndex, list.Count - 1)];
            });
        }

        private bool CanMoveUp(object objParam)
        {
            if (!CanSelected(objParam)) return false;

            return ListOf(_selectedRule).IndexOf(_selectedRule) > 0;
        }

        private void ActionMoveUp(object objParam)
        {
            Move(-1);
        }

        private bool CanMoveDown(object objParam)
        {
            if (!CanSelected(objParam)) return false;

            IList list = ListOf(_selectedRule);
            return list.IndexOf(_selectedRule) < list.Count - 1;
        }

        private void ActionMoveDown(object objParam)
        {
            Move(1);
        }

        private bool CanUndo(object objParam)
        {
            return _dataCleaner != null && _undoSnapshots.Count > 0;
        }

        private void ActionUndo(object objParam)
        {
            _redoSnapshots.Push(_dataCleaner.ToJson());
            Restore(_undoSnapshots.Pop());
        }

        private bool CanRedo(object objParam)
        {
            return _dataCleaner != null && _redoSnapshots.Count > 0;
        }

        private void ActionRedo(object objParam)
        {
            _undoSnapshots.Push(_dataCleaner.ToJson());
            Restore(_redoSnapshots.Pop());
        }

        #endregion

        #region Methods

        private void Move(int intOffset)
        {
            Change(() =>
            {
                IList list = ListOf(_selectedRule);
                int intIndex = list.IndexOf(_selectedRule);
                list.RemoveAt(intIndex);
                list.Insert(intIndex + intOffset, _selectedRule);
                return _selectedRule;
            });
        }

        /// <summary>
        /// Makes a change to the rules: the state before it is kept for undo, the cleaner is
        /// marked changed and the page container is told.
        /// </summary>
        private void Change(Func<CleanRule_Base> change)
        {
            string strBefore = _dataCleaner.ToJson();

            CleanRule_Base selectRule = change();

            if (_dataCleaner.UndoEnabled)
            {
                _undoSnapshots.Push(strBefore);
                _redoSnapshots.Clear();
            }

            AfterChange(selectRule);
        }

        private void Restore(string strSnapshot)
        {
            DataCleanRules snapshot = DataCleanRules.FromJson(strSnapshot);

            // The rules are put back into the same cleaner, which the jobs and the cache share.
            _dataCleaner.Name = snapshot.Name;
            _dataCleaner.RowSelectors = snapshot.RowSelectors;
            _dataCleaner.CellOperators = snapshot.CellOperators;

            AfterChange(null);
        }

        private void AfterChange(CleanRule_Base selectRule)
        {
            _changing = true;
            _dataCleaner.MarkChanged();
            _changing = false;

            ShowChange(selectRule);
        }

        /// <summary>
        /// Shows a change the cleaner has been marked with: the rules, the rule to select, the title,
        /// and the page container is told.
        /// </summary>
        private void ShowChange(CleanRule_Base selectRule)
        {
            _snapshot = _dataCleaner.ToJson();

            RaisePropertyChanged(nameof(Rules));
            SelectedRule = selectRule;
            UpdateTitle();

            PageContainer?.CleanerChanged(this);
        }

        private void SetCleaner(DataCleanRules dataCleaner)
        {
            if (_dataCleaner != null) _dataCleaner.CleanerChanged -= DataCleaner_CleanerChanged;

            _dataCleaner = dataCleaner;
            _snapshot = _dataCleaner?.ToJson();

            if (_dataCleaner != null) _dataCleaner.CleanerChanged += DataCleaner_CleanerChanged;
        }

        /// <summary>
        /// A change made to the cleaner outside the editor (a rule the toolbox adds to it) is kept
        /// for undo as the editor's own are, and the rule changed is selected; whoever made it has
        /// marked the cleaner changed already.
        /// </summary>
        private void DataCleaner_CleanerChanged(object sender, CleanerChangeEventArgs args)
        {
            if (_changing) return;

            if (_dataCleaner.UndoEnabled)
            {
                _undoSnapshots.Push(_snapshot);
                _redoSnapshots.Clear();
            }

            ShowChange(args.Rule);
        }

        private IList ListOf(CleanRule_Base rule)
        {
            if (_dataCleaner == null || rule == null) return null;

            if (rule is RuleSelectionRow_Base rowSelector && _dataCleaner.RowSelectors.Contains(rowSelector)) return _dataCleaner.RowSelectors;
            if (rule is RuleOperationCell_Base cellOperator && _dataCleaner.CellOperators.Contains(cellOperator)) return _dataCleaner.CellOperators;

            return null;
        }

        private static void AddToCopy(DataCleanRules copied, CleanRule_Base rule)
        {
            if (rule is RuleSelectionRow_Base rowSelector) copied.RowSelectors.Add(rowSelector);
            if (rule is RuleOperationCell_Base cellOperator) copied.CellOperators.Add(cellOperator);
        }

        private CleanRule_Base Insert<T>(List<T> list, T rule, string strPosition) where T : CleanRule_Base
        {
            int intIndex;
            switch (strPosition)
            {
                case "top":
                    intIndex = 0;
                    break;

                case "bottom":
                    intIndex = list.Count;
                    break;

                default:
                    // After the rule selected when it is in this list, else at the end.
                    int intSelected = _selectedRule is T selected ? list.IndexOf(selected) : -1;
                    intIndex = intSelected == -1 ? list.Count : intSelected + 1;
                    break;
            }

            list.Insert(intIndex, rule);
            return rule;
        }

        #endregion
    }
}
