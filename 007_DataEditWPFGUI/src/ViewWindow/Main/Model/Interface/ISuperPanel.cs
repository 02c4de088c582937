using System;

namespace DataEdit.WPFGUI.ViewWindow.Main.Model.Interface
{
    /// <summary>
    /// A panel shown before the pages of a main window (the navigation panel). The window owns it
    /// and disposes it when another is shown.
    /// </summary>
    public interface ISuperPanel : IDisposable
    {
    }
}
