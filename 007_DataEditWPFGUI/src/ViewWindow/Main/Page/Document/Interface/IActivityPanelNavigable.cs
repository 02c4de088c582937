/*
 * Adds to an activity panel the commands that move to the first, previous, next and last item.
 */
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Interface
{
    public interface IActivityPanelNavigable : IActivityPanel
    {
        ICommand CommandMoveFirst { get; }
        ICommand CommandMovePrevious { get; }
        ICommand CommandMoveNext { get; }
        ICommand CommandMoveLast { get; }
    }
}
