using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using System;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface
{
    /// <summary>
    /// Interface to embedded panels within the activity panel, to facilitate preview effects.
    /// </summary>
    public interface IActivityEmbeddedPanel : IDisposable
    {
        /// <summary>
        /// Retrieve the parent instance.
        /// </summary>
        IActivityPanel Parent { get; }

        /// <summary>
        /// Update the preview effect during validation (using during ICellPresentBuilder.Calculate)
        /// </summary>
        /// <param name="cellPresentEffect">The present effect to work with.</param>
        bool UpdatePreviewEffect(ICellPresentEffect cellPresentEffect);

        /// <summary>
        /// Update the status of the preview effect.
        /// </summary>
        /// <param name="active">If the effect is active, or no longer being hovered over.</param>
        void OnBackgroundUpdate(bool active);
    }
}
