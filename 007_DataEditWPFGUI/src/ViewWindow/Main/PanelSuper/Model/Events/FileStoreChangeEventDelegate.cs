using System;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSuper.Model.Events
{
    /// <summary>
    ///  Delegate definition for events for a change in a source's file status.
    /// </summary>
    public delegate void FileStoreChangeEventDelegate(object sender, FileStoreChangeEventArgs fcaInfo);
}
