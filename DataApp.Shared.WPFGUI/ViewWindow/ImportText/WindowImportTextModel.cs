using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DataApp.Shared.Engine.Actions.Model;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.WPFGUI.Shared.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.ImportText.Model;
using DataApp.Shared.WPFGUI.ViewWindow.ImportText.Params;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.WPFGUI.Messages;

namespace DataApp.Shared.WPFGUI.ViewWindow.ImportText
{
    /// <summary>
    /// Imports text from a file or the clipboard into a table: it reads the source's columns and
    /// first rows, and lets the user map each source column to a target column and, for a join,
    /// mark the key columns. "Import" writes the choices into the parameters.
    /// </summary>
    public class WindowImportTextModel : BaseWindowViewModel, IDialogOperation
    {
        /// <summary>Where the imported text comes from.</summary>
        public enum ImportSource
        {
            Clipboard,
            File
        }

        private const int PreviewRowCount = 20;

        private ImportTextParams _parameters;
        private readonly ObservableCollection<ImportColumnItem> _columns = new ObservableCollection<ImportColumnItem>();
        private readonly ObservableCollection<string> _previewRows = new ObservableCollection<string>();
        private readonly List<string> _targetNames = new List<string>();
        private string _message = string.Empty;
        private bool _sourceGiven;

        private RelayCommand _cmdBrowse;
        private RelayCommand _cmdPasteClipboard;

        /// <summary>
        /// Setting the parameters reads the source they name (the clipboard text is taken now).
        /// </summary>
        public ImportTextParams Parameters
        {
            get => _parameters;
            set
            {
                _parameters = value;
                _sourceGiven = _parameters?.ImportSource != null;
                _targetNames.Clear();
                if (_parameters?.TargetColumns != null)
                {
                    _targetNames.AddRange(_parameters.TargetColumns.Select(column => column.Name));
                }

                if (_parameters?.ImportSource == ImportSource.Clipboard)
                {
                    _parameters.SourceText = Clipboard.ContainsText() ? Clipboard.GetText() : string.Empty;
                }

                LoadSource();
                RaisePropertyChanged(nameof(Parameters));
                RaisePropertyChanged(nameof(TargetNames));
                RaisePropertyChanged(nameof(IsJoin));
                RaisePropertyChanged(nameof(FileName));
            }
        }

        public ObservableCollection<ImportColumnItem> Columns => _columns;

        /// <summary>The first rows of the source, as read.</summary>
        public ObservableCollection<string> PreviewRows => _previewRows;

        /// <summary>The target columns a source column can fill.</summary>
        public IReadOnlyList<string> TargetNames => _targetNames;

        public bool IsJoin => _parameters?.JoinSource ?? false;

        public string FileName => _parameters?.FileName ?? string.Empty;

        public string Message
        {
            get => _message;
            private set => SetAndNotify(ref _message, value);
        }

        public bool? MatchCase
        {
            get => _parameters?.MatchCase;
            set { if (_parameters != null) { _parameters.MatchCase = value; RaisePropertyChanged(nameof(MatchCase)); } }
        }

        public bool? IgnoreSymbols
        {
            get => _parameters?.IgnoreSymbols;
            set { if (_parameters != null) { _parameters.IgnoreSymbols = value; RaisePropertyChanged(nameof(IgnoreSymbols)); } }
        }

        public bool? OverWrite
        {
            get => _parameters?.OverWrite;
            set { if (_parameters != null) { _parameters.OverWrite = value; RaisePropertyChanged(nameof(OverWrite)); } }
        }

        /// <summary>Chooses a file to import.</summary>
        public RelayCommand CommandBrowse => _cmdBrowse ??= new RelayCommand(ActionBrowse, CanChangeSource);

        /// <summary>Takes the text on the clipboard to import.</summary>
        public RelayCommand CommandPasteClipboard => _cmdPasteClipboard ??= new RelayCommand(ActionPasteClipboard, CanChangeSource);

        /// <summary>
        /// "Import" writes the mappings and keys into the parameters and gives true; anything
        /// else gives false.
        /// </summary>
        public bool? CompleteOperation(string parameter)
        {
            if (parameter != "Import" || !CanCompleteOperation(parameter))
            {
                return false;
            }

            _parameters.SourceMappings = _columns.Select(item => item.TargetIndex >= 0 ? item.TargetIndex : (int?)null).ToArray();
            _parameters.KeyMappings.Clear();
            if (_parameters.JoinSource)
            {
                _parameters.KeyMappings.AddRange(_columns.Where(item => item.IsKey && item.TargetIndex >= 0).Select(item => new KeyMap(item.SourceIndex, item.TargetIndex)));
            }

            return true;
        }

        /// <summary>
        /// An import needs a source with columns, at least one column imported and, for a join,
        /// a key column.
        /// </summary>
        public bool CanCompleteOperation(string parameter)
        {
            if (parameter != "Import")
            {
                return true;
            }

            if (_parameters == null || _columns.Count == 0)
            {
                return false;
            }

            bool imported = _parameters.TargetColumns == null || _columns.Any(item => item.TargetIndex >= 0);
            bool keyed = !_parameters.JoinSource || _columns.Any(item => item.IsKey && item.TargetIndex >= 0);
            return imported && keyed;
        }

        private bool CanChangeSource(object objParam)
        {
            // A source given by the caller (for example the clipboard import) stays as it is.
            return _parameters != null && !_sourceGiven;
        }

        private void ActionBrowse(object objParam)
        {
            var message = new MsgShowOpenFile()
            {
                Title = "Import Text File",
                Filter = "CSV Files (*.csv)|*.csv|Text Files (*.txt)|*.txt|All files (*.*)|*.*",
                InitialDirectory = AppFacilities.GetLastLocation("Application/LastFileOpened", Environment.SpecialFolder.Personal)
            };

            if (ApplicationInstance.Current.Mediator.SendOne(this, message) && message.Proceed)
            {
                AppFacilities.UpdateLastLocation("Application/LastFileOpened", message.FileName);
                _parameters.ImportSource = ImportSource.File;
                _parameters.FileName = message.FileName;
                RaisePropertyChanged(nameof(FileName));
                LoadSource();
            }
        }

        private void ActionPasteClipboard(object objParam)
        {
            _parameters.ImportSource = ImportSource.Clipboard;
            _parameters.SourceText = Clipboard.ContainsText() ? Clipboard.GetText() : string.Empty;
            _parameters.FileName = null;
            RaisePropertyChanged(nameof(FileName));
            LoadSource();
        }

        /// <summary>
        /// Reads the source's columns and first rows. Source columns are mapped by name to the
        /// target columns, else in order; with no target every column is imported.
        /// </summary>
        private void LoadSource()
        {
            _columns.Clear();
            _previewRows.Clear();
            Message = string.Empty;

            if (_parameters?.ImportSource == null)
            {
                Message = "Choose a file, or the clipboard, to import.";
                return;
            }

            try
            {
                using (ISource source = _parameters.CreateAdaptor().CreateSource())
                {
                    ColumnCollection columns = source.OpenSchema();
                    for (int index = 0; index < columns.Count; index++)
                    {
                        string name = columns[index].Name;
                        int target = index;
                        if (_parameters.TargetColumns != null)
                        {
                            target = _targetNames.FindIndex(targetName => string.Equals(targetName, name, StringComparison.OrdinalIgnoreCase));
                            if (target < 0 && index < _targetNames.Count && !columns.Any(other => string.Equals(other.Name, _targetNames[index], StringComparison.OrdinalIgnoreCase)))
                            {
                                target = index;
                            }
                        }

                        _columns.Add(new ImportColumnItem(index, name, target));
                    }

                    List<string> row;
                    while (_previewRows.Count < PreviewRowCount && (row = source.FetchRowText()) != null)
                    {
                        _previewRows.Add(string.Join(" | ", row));
                    }
                }
            }
            catch (Exception ex)
            {
                Message = "The source could not be read: " + ex.Message;
            }
        }
    }
}
