using System;

namespace DataEdit.WPFGUI.ViewWindow.Main.Model.Interface
{
    /// <summary>
    /// A detail panel shown beside the pages of a main window (cell view, view layout, document
    /// properties...). The window owns it and disposes it when another is shown.
    /// </summary>
    public interface ISubPanel : IDisposable
    {
    }
}
