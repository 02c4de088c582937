using System;
using System.Collections.Specialized;
using DataApp.Shared.WPFGUI.Model;
using DataStream.Engine.Job.Rules.Model;
using DataStream.WPFGUI.Contract;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.WPFGUI.SettingsSpecialised;
using WelmeLio.Core.WPFGUI.FileCollection;
using WelmeLio.Core.Text.Helper.TextFile;

namespace DataStream.WPFGUI.Services
{
    /// <summary>
    /// Holds the open cleaner cache, the recent job and cleaner lists and the default values for
    /// new rules, read from the settings at start-up.
    /// </summary>
    public class CleanerResourceService : ICleanerResourceService, IService, IScopeApplication
    {
        #region Fields

        private readonly JobDefaultValues _defaultValues = new JobDefaultValues();

        private OpenCleanerCache _openCleaners;

        private MRUFileCollection _mruFilesJob;
        private MRUFileCollection _mruFilesCleaner;

        #endregion

        /// <summary>
        /// The bootstrap registers this as a plain service, which the application's start does not
        /// reach, so the default values are read from the settings when the service is made.
        /// </summary>
        public CleanerResourceService()
        {
            RefreshDefaultValues();
        }

        #region Properties

        public OpenCleanerCache OpenCleanerCache
        {
            get
            {
                if (_openCleaners == null)
                {
                    _openCleaners = new OpenCleanerCache();
                }

                return _openCleaners;
            }
        }

        public JobDefaultValues DefaultValues => _defaultValues;

        public MRUFileCollection MRUFilesJob
        {
            get
            {
                if (_mruFilesJob == null)
                {
                    IAppFacilitiesService facilitiesService = FacilitiesService;

                    _mruFilesJob = new MRUFileCollection(facilitiesService.UserSettings.GetValue("File/MaxRecentFiles", 10));

                    // Filled before the save handler is attached, so loading does not write back.
                    General.FileListRead(facilitiesService.UserSettings, "MRUListJob", _mruFilesJob);

                    _mruFilesJob.CollectionChanged += _mruFilesJob_CollectionChanged;
                }

                return _mruFilesJob;
            }
        }

        public MRUFileCollection MRUFilesCleaner
        {
            get
            {
                if (_mruFilesCleaner == null)
                {
                    IAppFacilitiesService facilitiesService = FacilitiesService;

                    _mruFilesCleaner = new MRUFileCollection(facilitiesService.UserSettings.GetValue("File/MaxRecentFiles", 10));

                    General.FileListRead(facilitiesService.UserSettings, "MRUListCleaner", _mruFilesCleaner);

                    _mruFilesCleaner.CollectionChanged += _mruFilesCleaner_CollectionChanged;
                }

                return _mruFilesCleaner;
            }
        }

        private IAppFacilitiesService FacilitiesService => ZoneApplication.Current.Services.Locate<IAppFacilitiesService>();

        #endregion

        #region Methods

        /// <summary>
        /// Apply the current size limits to the recent file lists; lists not created yet read the
        /// same limit when they are first built.
        /// </summary>
        public void RefreshSettings()
        {
            int intMaxRecent = FacilitiesService.UserSettings.GetValue("File/MaxRecentFiles", 10);

            if (_mruFilesJob != null) _mruFilesJob.SizeLimit = intMaxRecent;
            if (_mruFilesCleaner != null) _mruFilesCleaner.SizeLimit = intMaxRecent;
        }

        /// <summary>
        /// Overwrites the shared defaults object in place, so rules made later take the new values.
        /// </summary>
        public void RefreshDefaultValues()
        {
            IAppFacilitiesService facilitiesService = FacilitiesService;

            _defaultValues.Encoding = facilitiesService.AppSettings.GetValue("Defaults/Encoding", TextFileEncoding.Default);
            _defaultValues.CellSeparator = facilitiesService.AppSettings.GetValue("Defaults/CellSeperator", default(LineBreak.Format));
            _defaultValues.LineSeparator = facilitiesService.AppSettings.GetValue("Defaults/LineSeperator", default(LineBreak.Format));
            _defaultValues.AppendExtraLine = facilitiesService.AppSettings.GetValue("Defaults/AppendExtraLine", false);
            _defaultValues.MaxCellSize = facilitiesService.UserSettings.GetValue("File/MaxCellSize", 128);
        }

        void IScopeApplication.InitialiseApplication()
        {
        }

        void IScopeApplication.StartApplication()
        {
            RefreshDefaultValues();
        }

        void IScopeApplication.CloseApplication(Exception expError)
        {
        }

        #endregion

        #region Events subscribed

        private void _mruFilesJob_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            General.FileListWrite(FacilitiesService.UserSettings, "MRUListJob", "MRU", _mruFilesJob);
        }

        private void _mruFilesCleaner_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            General.FileListWrite(FacilitiesService.UserSettings, "MRUListCleaner", "MRU", _mruFilesCleaner);
        }

        #endregion
    }
}
