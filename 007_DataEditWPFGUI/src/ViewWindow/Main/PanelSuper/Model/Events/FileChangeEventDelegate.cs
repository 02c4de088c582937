using System;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSuper.Model.Events
{
    /// <summary>
    ///  Delegate definition for events for a change in a file's status.
    /// </summary>
    public delegate void FileChangeEventDelegate(StoreTreeRoot sender, FileChangeEventArgs args);
}
