using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.WPFGUI.FileCollection;
using System.Runtime.CompilerServices;
using DataApp.Shared.Engine.FormatList;

namespace DataEdit.WPFGUI.ViewWindow.Options.Interface
{
    /// <summary>
    /// Interface to the container for setting cache and storage
    /// </summary>
    public interface ISettingsContainer
    {
        /// <summary>
        ///     The application scope settings cache.
        /// </summary>
        IOptionCache ApplicationSettings { get; }

        /// <summary>
        ///     The user scope settings cache.
        /// </summary>
        IOptionCache UserSettings { get; }
    }
}
