/*
 * Lets the user edit the current document's CSV configuration in a ConfigEditorCSVModel and
 * matches those edits against known data profiles. It also compares the edits with the document's
 * stored configuration to decide which reload, apply and save commands are offered. On each
 * document change the editor is loaded from DocumentData.Configuration, and a matching profile is
 * chosen. Every editor property change re-matches the profile and recomputes the difference flags.
 * Delimiter detection runs on the shared processor over a CSV file adaptor; its result is
 * marshalled back to the GUI thread and copied into the editor. Through IConfigSupplier, other
 * code can read the edited configuration or copy it into an existing one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DataApp.Shared.Engine.ActionsEdit;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.ExchangeEdit.Macro;
using DataApp.Shared.Engine.FormatList;
using DataApp.Shared.Engine.FormatList.Helper;
using DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Model;
using DataEdit.Engine.Helper;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.ViewWindow.Main.PanelSub.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.TextTable.Shared;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.WPFGUI.Messages;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSub
{
    public class PanelDocumentPropertiesModel : BasePanelSubModel, IConfigSupplier
    {
        /// <summary>
        /// Holds the user's edits apart from the document's configuration; they reach the document
        /// only through UpdateConfiguration in apply or save.
        /// </summary>
        private readonly ConfigEditorCSVModel _configEditorModel = new ConfigEditorCSVModel();
        /// <summary>
        /// Entries come from GetProfiles.
        /// </summary>
        private readonly ListEntryCollection<DataProfile> _listProfiles;
        private DataProfile _profileSelected;
        /// <summary>
        /// Cached user setting; null means it must be re-read, and CheckDifferences clears it each
        /// time.
        /// </summary>
        private bool? _autoDetectEnabled;
        private List<CultureInfo> _listCultures;
        /// <summary>
        /// True only while the profile is being re-matched from an editor change, so that
        /// ProfileSelected does not load the profile back into the editor and overwrite what the
        /// user just typed.
        /// </summary>
        private bool _configPropertyChange;

        private bool _refreshLoad;
        private bool _refreshSave;
        private RelayCommand _cmdShowOptions;
        private RelayCommand _cmdDetectDelimiters;
        private RelayCommand _cmdOpenLocation;
        private RelayCommand _cmdReloadWithConfig;
        private RelayCommand _cmdSaveWithConfig;
        private RelayCommand _cmdApplyConfig;
        private ITracker _trackerDetectDelimiters;

        public PanelDocumentPropertiesModel(IViewModel modelZone)
            : base(modelZone)
        {
            _listProfiles = new ListEntryCollection<DataProfile>(GetProfiles);
            _configEditorModel.PropertyChanged += _configEditorModel_PropertyChanged;

            EnvironmentHelper.InDesignMode();

            ScopedMediator.Register<MsgConfigurationChange>(this, ConfigurationChanged_Handler);
        }

        protected override void DisposeObject()
        {
            _configEditorModel.PropertyChanged -= _configEditorModel_PropertyChanged;

            EnvironmentHelper.InDesignMode();
            base.DisposeObject();
        }

        #region Public Properties

        public ConfigEditorCSVModel ConfigEditor => _configEditorModel;

        public DataProfile ProfileSelected
        {
            get => _profileSelected;
            set
            {
                if (SetAndNotify(ref _profileSelected, value))
                {
                    // A profile picked by the user replaces the editor contents with that
                    // profile's configuration; clearing the profile passes null to SetFrom.
                    if (!_configPropertyChange)
                        _configEditorModel.SetFrom(_profileSelected?.ToConfiguration(false));
                }
            }
        }

        public ListEntryCollection<DataProfile> DataProfiles => _listProfiles;

        public bool AutoDetectEnabled
        {
            get
            {
                // Read from user settings on first access after each reset, defaulting to enabled.
                if (!_autoDetectEnabled.HasValue)
                    _autoDetectEnabled = AppFacilities.UserSettings.GetValue("Defaults/AutoDetectFile/Enable", true);

                return _autoDetectEnabled.GetValueOrDefault();
            }
        }

        public bool AutoDetectDisabled => !AutoDetectEnabled;

        public ITracker TaskDetectDelimiters
        {
            get => _trackerDetectDelimiters;
            set
            {
                // DetectRunning is derived from the tracker, so its change is announced together
                // with it.
                if (SetAndNotify(ref _trackerDetectDelimiters, value))
                    RaisePropertyChanged("DetectRunning");
            }
        }

        public bool DetectRunning => _trackerDetectDelimiters != null;

        public List<CultureInfo> Cultures
        {
            get
            {
                // Built on first use from the specific cultures and sorted by display name.
                if (_listCultures == null)
                {
                    _listCultures = new List<CultureInfo>(CultureInfo.GetCultures(CultureTypes.SpecificCultures));
                    _listCultures.Sort(CompareCultureByName);
                }

                return _listCultures;
            }
        }

        /// <summary>
        /// Set by CheckDifferences when the edits differ in load-related settings; it gates the
        /// reload command.
        /// </summary>
        public bool ShowRefreshLoad
        {
            get => _refreshLoad;
            set => SetAndNotify(ref _refreshLoad, value);
        }

        /// <summary>
        /// Set by CheckDifferences when the edits differ in export-related settings; it gates the
        /// apply command.
        /// </summary>
        public bool ShowRefreshSave
        {
            get => _refreshSave;
            set => SetAndNotify(ref _refreshSave, value);
        }

        #endregion

        #region IConfigSupplier Implementation

        public IConfiguration GetConfiguration()
        {
            return _configEditorModel.ToConfiguration();
        }

        public IConfiguration UpdateConfiguration(IConfiguration configuration)
        {
            // Writes the editor's values into the given configuration and returns the result of
            // CopyTo.
            return _configEditorModel.CopyTo(configuration, false);
        }

        public void RefreshConfiguration()
        {
            // Discards unapplied edits by reloading the editor from the document, or from null
            // when there is no document data.
            _configEditorModel.SetFrom(DocumentData?.Configuration);
            CheckDifferences();
        }

        #endregion

        #region Private Methods

        public ICommand CommandShowOptions =>
            _cmdShowOptions ?? (_cmdShowOptions = new RelayCommand(ActionShowOptions, CanShowOptions));

        private void ActionShowOptions(object obj)
        {
            if (DocumentContainer == null) return;

            DocumentContainer.Options_Show();
        }

        private bool CanShowOptions(object obj)
        {
            if (DocumentContainer == null) return false;

            return true;
        }

        public ICommand CommandDetectDelimiters =>
            _cmdDetectDelimiters ?? (_cmdDetectDelimiters = new RelayCommand(ActionDetectDelimiters, CanDetectDelimiters));

        private void ActionDetectDelimiters(object obj)
        {
            if (DocumentContainer == null) return;

            StartDetectDelimiters();
        }

        private bool CanDetectDelimiters(object obj)
        {
            if (DocumentData == null) return false;

            // Detection reads the source file, so it needs a file that exists on disk.
            if (!File.Exists(DocumentData.FileName)) return false;

            return true;
        }

        public ICommand CommandOpenLocation =>
            _cmdOpenLocation ?? (_cmdOpenLocation = new RelayCommand(ActionOpenLocation, CanOpenLocation));

        private void ActionOpenLocation(object objParam)
        {
            // The command parameter is the folder path; null, empty or non-string values are
            // ignored.
            if (objParam is string sPath && !string.IsNullOrEmpty(sPath))
                ApplicationInstance.Current.Mediator.SendOne<MsgOpenFolder>(this, new MsgOpenFolder(sPath));
        }

        private bool CanOpenLocation(object objParam)
        {
            return objParam is string sPath && !string.IsNullOrEmpty(sPath) && Directory.Exists(sPath);
        }

        public ICommand CommandReloadWithConfig =>
            _cmdReloadWithConfig ?? (_cmdReloadWithConfig = new RelayCommand(ActionReloadWithConfig, CanReloadWithConfig));

        private void ActionReloadWithConfig(object obj)
        {
            if (DocumentData == null) return;

            DocumentPage.Document_Reload();
        }

        private bool CanReloadWithConfig(object obj)
        {
            if (DocumentData == null) return false;

            // Both reload and save require a source that SourceCanAutoSave accepts.
            if (!DocumentData.SourceCanAutoSave()) return false;

            return ShowRefreshLoad;
        }

        public ICommand CommandSaveWithConfig =>
            _cmdSaveWithConfig ?? (_cmdSaveWithConfig = new RelayCommand(ActionSaveWithConfig, CanSaveWithConfig));

        private void ActionSaveWithConfig(object obj)
        {
            if (DocumentData == null) return;

            // The edits are copied into the document's configuration before saving, so the save
            // uses them.
            UpdateConfiguration(DocumentData.Configuration);

            DocumentPage.Document_SaveNow();
        }

        private bool CanSaveWithConfig(object obj)
        {
            if (DocumentData == null) return false;

            if (!DocumentData.SourceCanAutoSave()) return false;

            return DocumentPage.Document_CanSave();
        }

        public ICommand CommandApplyConfig =>
            _cmdApplyConfig ?? (_cmdApplyConfig = new RelayCommand(ActionApplyConfig, CanApplyConfig));

        private void ActionApplyConfig(object obj)
        {
            if (DocumentData == null) return;

            UpdateConfiguration(DocumentData.Configuration);
            // Marking the document changed lets the title update show it as modified; the
            // difference flags are then recomputed against the updated configuration.
            DocumentData.MarkChanged();

            DocumentPage.UpdateTitle();
            CheckDifferences();
        }

        private bool CanApplyConfig(object obj)
        {
            if (DocumentData == null) return false;

            return ShowRefreshSave;
        }

        #endregion

        #region Utilities
        protected override void OnDocumentChanged()
        {
            _configEditorModel.SetFrom(DocumentData?.Configuration);

            // Because _configPropertyChange is false here, a changed match also loads the matched
            // profile's configuration into the editor via the ProfileSelected setter.
            ProfileSelected = DataProfileHelper.FindFromProfile(ResourceService.DataProfiles, _configEditorModel);

            base.OnDocumentChanged();
        }

        private void _configEditorModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The flag brackets the re-match so the setter only records the profile without
            // touching the editor.
            _configPropertyChange = true;
            ProfileSelected = DataProfileHelper.FindFromProfile(ResourceService.DataProfiles, _configEditorModel);
            _configPropertyChange = false;

            CheckDifferences();
        }

        private bool ConfigurationChanged_Handler(object sender, MsgConfigurationChange message)
        {
            if (DocumentData == null) return false;

            // Only the header flag is taken from the changed configuration; the handler reports
            // the message as handled only when document data exists.
            _configEditorModel.FirstRowHeader = DocumentData.Configuration.HasHeader;

            return true;
        }

        private void StartDetectDelimiters()
        {
            IAdapter sourceAdaptor = CreateAdaptor();
            if (sourceAdaptor == null) return;

            // Clearing the tracker first makes a restart raise DetectRunning changes even if a
            // previous tracker is still stored.
            TaskDetectDelimiters = null;

            DetectDelimitersParams param = new DetectDelimitersParams()
            {
                Source = sourceAdaptor,
            };

            // The editor's current settings, not the document's stored ones, shape the adaptor
            // used for detection.
            TaskDetectDelimiters = ResourceService.SharedProcessor.Start<DetectDelimitersAction, DetectDelimitersParams, DetectDelimitersResult>(param, AsyncDetectDelimitersComplete);
        }

        // Task Complete (AsyncThread)
        private void AsyncDetectDelimitersComplete(ITracker<DetectDelimitersResult> tracker)
        {
            DetectDelimitersResult result = null;
            try
            {
                // Reading Result can throw if the task failed; the exception is swallowed and the
                // null result still goes to the GUI thread, so the running state is always
                // cleared.
                result = tracker.Result;
            }
            catch
            {
                // ignore - result stays null
            }

            // Dispatch results of calling Task complete
            Application.Current.Dispatcher.BeginInvoke(new Action<DetectDelimitersResult>(SyncDetectDelimitersComplete), result);
        }

        // Task Complete (GUI Thread)
        private void SyncDetectDelimitersComplete(DetectDelimitersResult sourceResult)
        {
            // Clearing the tracker sets DetectRunning to false.
            TaskDetectDelimiters = null;

            if (sourceResult != null)
            {
                // Only CSV results are applied; each detected character is converted to the
                // editor's text form, and each assignment can trigger the editor's change handler.
                if (sourceResult.Configuration is ConfigurationCSV configDoc)
                {
                    _configEditorModel.FieldOpen = DelimeterSet.EncodeChar(configDoc.Delimeters.FieldOpen);
                    _configEditorModel.FieldClose = DelimeterSet.EncodeChar(configDoc.Delimeters.FieldClose);
                    _configEditorModel.FieldSeparate = DelimeterSet.EncodeChar(configDoc.Delimeters.FieldSeparate);
                    _configEditorModel.EscapeCharacter = DelimeterSet.EncodeChar(configDoc.Delimeters.EscapeCharacter);
                }

            }

            // CanExecute is requeried explicitly because the state change arrived from a
            // background completion rather than user input.
            CommandManager.InvalidateRequerySuggested();
        }

        private IAdapter CreateAdaptor()
        {
            if (DocumentData == null) return null;

            IAdapter sourceAdaptor = null;
            // Without an existing file no adaptor is made, and StartDetectDelimiters then does
            // nothing.
            if (File.Exists(DocumentData.FileName))
            {
                sourceAdaptor = AdapterMacros.CreateCSVFileAdaptor(DocumentData.FileName, _configEditorModel.ToConfiguration(), ExchangeOptionsCSV.Default());
            }
            return sourceAdaptor;
        }

        private int CompareCultureByName(CultureInfo x, CultureInfo y)
        {
            return string.CompareOrdinal(x.DisplayName, y.DisplayName);
        }

        private IEnumerable<ListEntry<DataProfile>> GetProfiles()
        {
            // Only profiles enabled for files are listed, ordered by Name and shown by
            // DisplayNameFile.
            foreach (DataProfile sCheck in ResourceService.DataProfiles.Where(ei => ei.FileEnable).OrderBy(ei => ei.Name))
                yield return new ListEntry<DataProfile>(sCheck.DisplayNameFile, sCheck);
        }

        private void CheckDifferences()
        {
            bool diffLoad = false;
            bool diffExport = false;

            // Without document data both flags stay false, hiding the reload and apply options.
            if (DocumentData != null)
                _configEditorModel.Differences(DocumentData?.Configuration, ref diffLoad, ref diffExport);

            ShowRefreshLoad = diffLoad;
            ShowRefreshSave = diffExport;

            // Dropping the cached setting makes the next AutoDetectEnabled read fetch the current
            // user setting.
            _autoDetectEnabled = null;

            RaisePropertyChanged("AutoDetectEnabled");
            RaisePropertyChanged("AutoDetectDisabled");
        }
        #endregion
    }
}
