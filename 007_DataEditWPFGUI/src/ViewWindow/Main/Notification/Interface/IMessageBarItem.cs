using System;

namespace DataEdit.WPFGUI.ViewWindow.Main.Notification.Interface
{
    /// <summary>
    /// An item shown in the message bar; the bar disposes it when it is replaced or closed.
    /// </summary>
    public interface IMessageBarItem : IDisposable
    {
    }
}
