using System;
using System.Linq;
using DataEdit.Engine.Document.Constant;

namespace DataEdit.WPFGUI.ViewWindow.Main.Model.Interface
{
    /// <summary>
    /// Interface for a page model.
    /// </summary>
    public interface IPage : IDisposable
    {
        /// <summary>
        /// The title to use on the tab.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// The title to use for the selected tab.
        /// </summary>
        string TitleExpanded { get; }

        /// <summary>
        /// The name of the Page.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// A value indicating if the close option should be shown.
        /// </summary>
        bool ShowClose { get; }

        /// <summary>
        /// Indicates if the document is locked.
        /// </summary>
        bool DocumentLocked { get; }

        /// <summary>
        /// Retrieve the current closing state of the page.
        /// </summary>
        bool ClosePending { get; }

        /// <summary>
        /// The storage state of the document (if different from No Storage).
        /// </summary>
        StorageState? StorageStatus { get; }

        /// <summary>
        ///     To be called when the page get activated.
        /// </summary>
        void PageActivated();

        /// <summary>
        /// Call to refresh the title to the page using the latest content.
        /// </summary>
        void UpdateTitle();
    }
}
