using System.Runtime.CompilerServices;
using WelmeLio.ApplicationCore.Boot.Interfaces;

namespace DataEdit.WPFGUI.ViewWindow.Options.Interface
{
    /// <summary>
    /// Interface to the the Options Screen
    /// </summary>
    public interface IOptionsHost
    {
        /// <summary>
        /// Retrieve the application facilities service
        /// </summary>
        IAppFacilitiesService AppFacilities { get; }
    }
}
