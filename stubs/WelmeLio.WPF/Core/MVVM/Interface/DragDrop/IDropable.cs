// Replacement for the framework's drop-target contract (WelmeLio.Core.MVVM); called members only.
using System.Windows;

namespace WelmeLio.Core.MVVM.Interface.DragDrop
{
    /// <summary>The element data is dropped on (the view can pass null when the target is the whole window).</summary>
    public interface IDropableElement
    {
    }

    /// <summary>A model that takes data dropped on its view.</summary>
    public interface IDropable
    {
        bool CanDropData(IDataObject dataObject, IDropableElement element);

        void DropData(IDataObject dataObject, IDropableElement element);

        /// <summary>True when a drop may move the data rather than copy it.</summary>
        bool DropSupportsMove();
    }
}
