using System.ComponentModel;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using DataEdit.Engine.Document.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Events;

namespace DataEdit.WPFGUI.ViewWindow.Main.Model.Interface
{
    /// <summary>
    /// Interface for a page model.
    /// </summary>
    public interface IPageDocument : IViewModel, INotifyPropertyChanged, IPageData
    {
        /// <summary>
        /// Event to notify when the primary content has changed.
        /// </summary>
        event ViewChangeEventDelegate CurrentViewChanged;
    }
}
