namespace DataEdit.WPFGUI.ViewWindow.Main.Model.Interface
{
    /// <summary>
    /// A page that shows one view of a document on its own tab; the rest of the page forwards to
    /// the document page of that view.
    /// </summary>
    public interface IPageView : IPageData
    {
    }
}
