namespace DataApp.Shared.WPFGUI.Shared.Interface
{
    /// <summary>
    /// A document page of a main window: a job, a cleaner or the start page.
    /// </summary>
    public interface IStreamPage
    {
        /// <summary>
        /// Gets the name of the document.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the title shown on the page's tab.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Gets the general class of document, such as "Job" or "Cleaner".
        /// </summary>
        string Class { get; }

        /// <summary>
        /// Gets the file the document is saved in, or an empty string.
        /// </summary>
        string FileName { get; }

        /// <summary>
        /// Gets whether the page can be closed.
        /// </summary>
        bool ShowClose { get; }

        void UpdateTitle();

        void ShowGuide();

        bool Document_HasChanged();

        bool Document_Save();

        bool Document_CanSave();

        bool Document_SaveAs();

        bool Document_CanSaveAs();

        void Document_Close();
    }
}
