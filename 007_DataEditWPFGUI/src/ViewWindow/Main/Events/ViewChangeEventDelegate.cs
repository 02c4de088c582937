namespace DataEdit.WPFGUI.ViewWindow.Main.Events
{
    /// <summary>
    ///  Delegate definition for events for a document change.
    /// </summary>
    public delegate void ViewChangeEventDelegate(object sender, ViewChangeEventArgs args);
}
