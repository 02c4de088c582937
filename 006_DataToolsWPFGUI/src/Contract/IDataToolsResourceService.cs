using WelmeLio.Core.Architecture;

using WelmeLio.ApplicationCore.Boot.Interfaces;
using DataApp.Shared.Engine.FormatList;
using DataApp.Shared.Engine.AsyncOperations.JobExecution;

namespace DataTools.WPFGUI.Contract
{
  /// <summary>
  /// Application-wide service giving shared background processing, job execution, data profiles and
  /// defaults.
  /// </summary>
  public interface IDataToolsResourceService : IService
  {
    // attempts to limit calls into system resources, such as Directory Info
    Background SharedProcessor { get; }

    // job execution manager
    JobExecuteManager JobProcessor { get; }

    // list of custom file extension identified
    DataProfileCollection DataProfiles { get; }

    // default values from application.settings
    Model.ToolDefaultValues DefaultValues { get; }

    void RefreshSettings();
    /// <summary>
    /// Rebuilds DefaultValues from application settings; callers holding the old object should read
    /// it again.
    /// </summary>
    void RefreshDefaultValues();
  }
}
