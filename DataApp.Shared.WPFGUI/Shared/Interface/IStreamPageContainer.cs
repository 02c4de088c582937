namespace DataApp.Shared.WPFGUI.Shared.Interface
{
    /// <summary>
    /// The window that holds the document pages; cleaner pages tell it of their changes, saves and
    /// closes, so that jobs that use the cleaner stay in step.
    /// </summary>
    public interface IStreamPageContainer
    {
        void CleanerChanged(IStreamPage sender);

        /// <summary>
        /// Saves the cleaner through its holder; returns true when the holder saved it.
        /// </summary>
        bool CleanerSaving(IStreamPage sender);

        void CleanerSaved(IStreamPage sender);

        /// <summary>
        /// Called before the cleaner page closes; returns true when the holder handled the close.
        /// </summary>
        bool CleanerClosing(IStreamPage sender);
    }
}
