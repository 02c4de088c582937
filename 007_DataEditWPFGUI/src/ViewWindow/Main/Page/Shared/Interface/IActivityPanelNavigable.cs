using System.Runtime.CompilerServices;
using System.Windows.Input;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface
{
    /// <summary>
    /// Interface to moveable activity panels.
    /// </summary>
    public interface IActivityPanelNavigable : IActivityPanel
    {
        /// <summary>
        /// Retrieve the move first command
        /// </summary>
        ICommand CommandMoveFirst { get; }

        /// <summary>
        /// Retrieve the move previous command
        /// </summary>
        ICommand CommandMovePrevious { get; }

        /// <summary>
        /// Retrieve the move next command
        /// </summary>
        ICommand CommandMoveNext { get; }

        /// <summary>
        /// Retrieve the move last command
        /// </summary>
        ICommand CommandMoveLast { get; }
    }
}
