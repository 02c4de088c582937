using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.MVVM.Helper;
using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface
{
    /// <summary>
    /// Interface to moveable activity panels.
    /// </summary>
    public interface IActivityPanel : IViewModel, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Retrieve a value indicating if the close option should be shown.
        /// </summary>
        bool ShowClose { get; }

        /// <summary>
        /// Retrieve the title to display on the activity panel.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// The type of panel.
        /// </summary>
        ActivityPanelType PanelType { get; }

        /// <summary>
        /// The minimum height of the activity panel (in device independant pixels)
        /// </summary>
        int MinuminHeight { get; }

        /// <summary>
        /// Retrieve the document page.
        /// </summary>
        IPageData DocumentPage { get; }

        /// <summary>
        /// Retrieve the document page.
        /// </summary>
        DataEdit.Engine.Document.Interface.IDataView DocumentView { get; }

        /// <summary>
        /// The current active status of the activity panel.
        /// </summary>
        bool IsActive { get; set; }

        /// <summary>
        /// Command to update the display.
        /// </summary>
        ICommand CommandUpdateAll { get; }

        /// <summary>
        /// Command to refresh the display.
        /// </summary>
        ICommand CommandRefresh { get; }

        /// <summary>
        ///     Save the state of the panel to the settings.
        /// </summary>
        void SaveState();

        /// <summary>
        ///     Load the panel state from the settings.
        /// </summary>
        void LoadState();
    }
}
