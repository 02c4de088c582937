namespace DataEdit.WPFGUI.ViewWindow.Main.Model.Interface
{
    /// <summary>
    /// The start page a main window shows when no document is open.
    /// </summary>
    public interface IPageStart : IPage
    {
        /// <summary>
        /// The container in which the page is shown.
        /// </summary>
        IPageContainer DocumentContainer { get; }
    }
}
