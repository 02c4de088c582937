/*
 * Holds shared tool resources for the application and creates each one on first access. They are a
 * private background worker pool, a job execution manager and the data profile list, which is
 * loaded from the application environment and saved back whenever it changes. It also keeps tool
 * default values, filled from application and user settings when the application starts.
 */
using DataApp.Shared.Engine.AsyncOperations.JobExecution;
using DataApp.Shared.Engine.FormatList;
using DataApp.Shared.Engine.Helper;
using DataTools.WPFGUI.Contract;
using DataTools.WPFGUI.Model;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.Architecture;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Collections.Events;
using WelmeLio.Core.Common;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.Helper.TextFile;
using System;
using System.Threading;

namespace DataTools.WPFGUI.Services
{
    public class DataToolsResourceService : IDataToolsResourceService, IScopeApplication
    {
        private readonly ToolDefaultValues _defaultValues = new();

        private DataProfileCollection? _dataProfiles;

        private Background? _backgroundProcessor;

        private JobExecuteManager? _jobExecuteManager;

        public Background SharedProcessor

        {
            get
            {
                if (_backgroundProcessor == null)
                {
                    // Uses at least four threads at highest priority, e.g. 2 processors give 4
                    // threads and 8 processors give 8.
                    int iThreadCount = Math.Max(4, Environment.ProcessorCount);
                    _backgroundProcessor = Background.CreatePrivate(ThreadPriority.Highest, iThreadCount);
                }
                return _backgroundProcessor;
            }
        }

        public JobExecuteManager JobProcessor
        {
            get
            {
                _jobExecuteManager ??= new JobExecuteManager();
                return _jobExecuteManager;
            }
        }

        public DataProfileCollection DataProfiles
        {
            get
            {
                if (_dataProfiles == null)
                {
                    var appEnvSvc = ApplicationInstance.Current.Services.Locate<IAppEnvironmentService>();
                    // The handler is subscribed after loading, so the initial load causes no save,
                    // and each later change passes the whole collection to SaveProfiles.
                    _dataProfiles = DataProfileHelperLocal.LoadProfiles(appEnvSvc);
                    _dataProfiles.CollectionChanged += _dataProfiles_CollectionChanged;
                }
                return _dataProfiles;
            }
        }

        public void RefreshSettings()
        {
            var appSvc = ApplicationInstance.Current.Services.Locate<IAppFacilitiesService>();
            int iMaxRecent = appSvc.UserSettings.GetValue("File/MaxRecentFiles", 10);
        }

        public ToolDefaultValues DefaultValues { get { return _defaultValues; } }

        public void RefreshDefaultValues()
        {
            var appSvc = ApplicationInstance.Current.Services.Locate<IAppFacilitiesService>();

            // Encoding, separators and the extra-line flag come from application settings and the
            // maximum cell size from user settings, each with a default given as the second
            // argument.
            _defaultValues.Encoding = appSvc.AppSettings.GetValue("Defaults/Encoding", TextFileEncoding.EncodingSupported.UTF8BOM);
            _defaultValues.CellSeparator = appSvc.AppSettings.GetValue("Defaults/CellSeperator", LineBreak.Format.CRLF);
            _defaultValues.LineSeparator = appSvc.AppSettings.GetValue("Defaults/LineSeperator", LineBreak.Format.CRLF);
            _defaultValues.AppendExtraLine = appSvc.AppSettings.GetValue("Defaults/AppendExtraLine", false);
            _defaultValues.MaxCellSize = appSvc.UserSettings.GetValue("File/MaxCellSize", 128);
        }

        void IScopeApplication.InitialiseApplication()
        {
        }

        void IScopeApplication.StartApplication()
        {
            // DefaultValues keeps whatever ToolDefaultValues starts with until this startup
            // refresh runs.
            RefreshDefaultValues();
        }

        void IScopeApplication.CloseApplication(Exception? expError)
        {
        }

        private void _dataProfiles_CollectionChanged(WelmeLio.Core.Collections.Interfaces.IObservableCollectionIndexed<DataProfile>? sender, CollectionChangeEventIndexedEventArgs<DataProfile>? args)
        {
            var appEnvSvc = ApplicationInstance.Current.Services.Locate<IAppEnvironmentService>();
            // Saves the full profile list on any change, whatever the event arguments say.
            DataProfileHelperLocal.SaveProfiles(appEnvSvc, _dataProfiles);
        }
    }
}
