using DataApp.Shared.WPFGUI.Model;
using DataStream.Engine.Job.Rules.Model;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.WPFGUI.FileCollection;

namespace DataStream.WPFGUI.Contract
{
    /// <summary>
    /// Application-wide service giving the open cleaner cache, the recent file lists and the
    /// default values that new rules take.
    /// </summary>
    public interface ICleanerResourceService : IService
    {
        /// <summary>
        /// Cache of the cleaners opened by jobs and editors, so one file is loaded once.
        /// </summary>
        OpenCleanerCache OpenCleanerCache { get; }

        /// <summary>
        /// Default values from application.settings, handed to each new rule.
        /// </summary>
        JobDefaultValues DefaultValues { get; }

        /// <summary>
        /// Most recently used job files.
        /// </summary>
        MRUFileCollection MRUFilesJob { get; }

        /// <summary>
        /// Most recently used cleaner files.
        /// </summary>
        MRUFileCollection MRUFilesCleaner { get; }

        /// <summary>
        /// Refresh the settings used by the application.
        /// </summary>
        void RefreshSettings();

        /// <summary>
        /// Rebuilds DefaultValues from application settings.
        /// </summary>
        void RefreshDefaultValues();
    }
}
