namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface
{
    /// <summary>
    /// The activity panel that belongs to a derived view (filter, quick filter, duplicate rows,
    /// construct). It stays with its view and is not closed as the other activity panels are.
    /// </summary>
    public interface IActivityPanelView : IActivityPanel
    {
    }
}
