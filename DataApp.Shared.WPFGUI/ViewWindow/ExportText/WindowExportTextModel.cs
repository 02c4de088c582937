/*
 * Backs a text-export dialog. The caller hands in an ExportTextParams, and the scope, target and
 * path the user sets are written straight into it. The chosen format stays in this model until
 * "Export" turns it into a configuration object. Setting Parameters, or changing the scope,
 * rebuilds the preview from the parameters' source callback. CanCompleteOperation allows "Export"
 * only with a file path or a clipboard target, and CompleteOperation then fills in the
 * configuration and drops the path for clipboard exports.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.WPFGUI.Shared.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.ExportText.Params;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.WPFGUI.Messages;

namespace DataApp.Shared.WPFGUI.ViewWindow.ExportText
{
    /// <summary>
    /// Exports the document (or its selection) as text: the user picks the scope, the format
    /// (delimited text, HTML or Markdown) and a file or the clipboard, with a preview of the
    /// first rows. "Export" writes the choices into the parameters.
    /// </summary>
    public class WindowExportTextModel : BaseWindowViewModel, IDialogOperation
    {
        /// <summary>The rows exported.</summary>
        public enum ExportScope
        {
            Whole,
            Selection
        }

        /// <summary>Where the text goes.</summary>
        public enum ExportTargetType
        {
            File,
            Clipboard
        }

        /// <summary>The format the text is written in.</summary>
        public enum ExportFormat
        {
            Delimited,
            HTML,
            Markdown
        }

        /// <summary>
        /// Caps the data rows in the preview; the header row is added on top, so the list holds at
        /// most 21 entries.
        /// </summary>
        private const int PreviewRowCount = 20;

        private ExportTextParams _parameters;
        /// <summary>
        /// The format is kept here rather than in the parameters, and reaches them only as a
        /// configuration object when the export completes.
        /// </summary>
        private ExportFormat _format = ExportFormat.Delimited;
        private readonly ObservableCollection<string> _previewRows = new ObservableCollection<string>();
        private RelayCommand _cmdBrowse;

        public ExportTextParams Parameters
        {
            get => _parameters;
            set
            {
                _parameters = value;
                // A null target is taken as a file export, so the getters and CanCompleteOperation
                // see a definite target from the start.
                if (_parameters != null && _parameters.ExportTarget == null)
                {
                    _parameters.ExportTarget = ExportTargetType.File;
                }

                // The preview is rebuilt for the new parameters, and the properties read through
                // them are raised so the bindings pick up the new values; Format is not raised
                // because it does not depend on the parameters.
                LoadPreview();
                RaisePropertyChanged(nameof(Parameters));
                RaisePropertyChanged(nameof(ScopeSelection));
                RaisePropertyChanged(nameof(TargetClipboard));
                RaisePropertyChanged(nameof(TargetPath));
            }
        }

        public ObservableCollection<string> PreviewRows => _previewRows;

        /// <summary>True to export the selection only.</summary>
        public bool ScopeSelection
        {
            // Without parameters this reads false, and the setter ignores the change.
            get => _parameters?.DocumentScope == ExportScope.Selection;
            set
            {
                if (_parameters != null)
                {
                    _parameters.DocumentScope = value ? ExportScope.Selection : ExportScope.Whole;
                    // The scope decides which rows the source callback returns, so the preview is
                    // reloaded; the target setter has no such step because the target does not
                    // change the rows.
                    LoadPreview();
                    RaisePropertyChanged(nameof(ScopeSelection));
                }
            }
        }

        /// <summary>True to put the text on the clipboard instead of a file.</summary>
        public bool TargetClipboard
        {
            get => _parameters?.ExportTarget == ExportTargetType.Clipboard;
            set
            {
                if (_parameters != null)
                {
                    _parameters.ExportTarget = value ? ExportTargetType.Clipboard : ExportTargetType.File;
                    RaisePropertyChanged(nameof(TargetClipboard));
                }
            }
        }

        /// <summary>
        /// Lists every format, in declaration order, for a picker.
        /// </summary>
        public ExportFormat[] Formats => (ExportFormat[])Enum.GetValues(typeof(ExportFormat));

        public ExportFormat Format
        {
            get => _format;
            set => SetAndNotify(ref _format, value);
        }

        public string TargetPath
        {
            get => _parameters?.TargetPath ?? string.Empty;
            set
            {
                if (_parameters != null)
                {
                    _parameters.TargetPath = value;
                    RaisePropertyChanged(nameof(TargetPath));
                }
            }
        }

        /// <summary>Chooses the file to write.</summary>
        public RelayCommand CommandBrowse => _cmdBrowse ??= new RelayCommand(ActionBrowse);

        /// <summary>
        /// "Export" sets the format, and the file unless the text goes to the clipboard, and
        /// gives true; anything else gives false.
        /// </summary>
        public bool? CompleteOperation(string parameter)
        {
            // Any other parameter, or an export that is not ready, gives false without touching
            // the parameters.
            if (parameter != "Export" || !CanCompleteOperation(parameter))
            {
                return false;
            }

            _parameters.Configuration = CreateConfiguration();
            if (_parameters.ExportTarget == ExportTargetType.Clipboard)
            {
                // A clipboard export leaves no file path behind in the parameters.
                _parameters.TargetPath = null;
            }

            return true;
        }

        /// <summary>
        /// An export to a file needs the file.
        /// </summary>
        public bool CanCompleteOperation(string parameter)
        {
            // Commands other than Export, such as cancelling, are not blocked here.
            if (parameter != "Export")
            {
                return true;
            }

            // Example: a file target with a TargetPath of only spaces is refused, while a
            // clipboard target passes whatever the path holds.
            return _parameters != null
                && (_parameters.ExportTarget == ExportTargetType.Clipboard || !string.IsNullOrWhiteSpace(_parameters.TargetPath));
        }

        private IConfiguration CreateConfiguration()
        {
            switch (_format)
            {
                case ExportFormat.HTML:
                    return new ConfigurationHTML();
                case ExportFormat.Markdown:
                    return new ConfigurationMarkdown();
                default:
                    // Delimited keeps a ConfigurationCSV already in the parameters, with its
                    // settings, and makes a new one only when there is none or the existing
                    // configuration is another type; HTML and Markdown start from a new
                    // configuration.
                    return _parameters.Configuration as ConfigurationCSV ?? new ConfigurationCSV();
            }
        }

        private void ActionBrowse(object objParam)
        {
            var message = new MsgShowSaveFile()
            {
                Title = "Export Text File",
                Filter = "CSV Files (*.csv)|*.csv|Text Files (*.txt)|*.txt|HTML Files (*.html)|*.html|Markdown Files (*.md)|*.md|All files (*.*)|*.*",
                InitialDirectory = AppFacilities.GetLastLocation("Application/LastFileExported", Environment.SpecialFolder.Personal)
            };

            // The file is taken only when a handler answered the message and the user confirmed
            // the dialog.
            if (ApplicationInstance.Current.Mediator.SendOne(this, message) && message.Proceed)
            {
                AppFacilities.UpdateLastLocation("Application/LastFileExported", message.FileName);
                // The setters are used rather than the fields so the bound controls are notified;
                // picking a file also switches the target away from the clipboard.
                TargetClipboard = false;
                TargetPath = message.FileName;
            }
        }

        /// <summary>
        /// Shows the first rows of the scope chosen, their cells joined by tabs.
        /// </summary>
        private void LoadPreview()
        {
            // Clearing first means a missing parameters object, callback or source leaves an empty
            // preview rather than stale rows.
            _previewRows.Clear();
            // The callback gets true for the whole document and false for the selection.
            IReportSource source = _parameters?.SourceCallback?.Invoke(_parameters.DocumentScope == ExportScope.Whole);
            if (source == null)
            {
                return;
            }

            // The first entry is the header: the column names joined by tabs.
            _previewRows.Add(string.Join("\t", source.Columns.Select(column => column.Name)));
            // Example: a source of 5 rows gives 6 entries, while one of 100 rows stops after 20
            // data rows.
            for (int rowIndex = 0; rowIndex < source.Rows.Count && rowIndex < PreviewRowCount; rowIndex++)
            {
                var row = source.Rows[rowIndex];
                _previewRows.Add(string.Join("\t", source.Columns.Select(column => row[column])));
            }
        }
    }
}
