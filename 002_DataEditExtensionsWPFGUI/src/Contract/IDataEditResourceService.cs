using WelmeLio.Core.Architecture;
using DataApp.Shared.Engine.FormatList;

namespace DataEdit.Extensions.WPFGUI.Contract;

/// <summary>
/// Application resources and settings
/// </summary>
public interface IDataEditResourceService : WelmeLio.ApplicationCore.Boot.Interfaces.IService
{
    /// <summary>
    /// Gets the background processor.
    /// </summary>
    /// <value>
    /// The processor.
    /// </value>
    Background Processor { get; }

    /// <summary>
    /// Gets the data profiles.
    /// </summary>
    /// <value>
    /// The data profiles.
    /// </value>
    DataProfileCollection DataProfiles { get; }
}
