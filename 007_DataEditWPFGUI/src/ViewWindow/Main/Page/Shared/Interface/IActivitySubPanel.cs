using System;
using System.Windows.Input;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface
{
    /// <summary>
    /// Interface to embedded panels within the activity panel, to facilitate preview effects.
    /// </summary>
    public interface IActivitySubPanel : IDisposable
    {
        /// <summary>
        /// Retrieve the parent instance.
        /// </summary>
        IActivityPanel Parent { get; }

        /// <summary>
        /// Retrieve the title for the sub panel if held within a panel swap
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Command to execute the panel.
        /// </summary>
        ICommand CommandPanelExecute { get; }

        /// <summary>
        /// Create an instance of the preview effect to present
        /// </summary>
        /// <returns>The generated effects instance (or null to indicate not available)</returns>
        ICellPresentEffect CreatePreviewEffect();

        /// <summary>
        /// Update the preview effect during validation (using during ICellPresentBuilder.Calculate)
        /// </summary>
        /// <param name="cellPresentEffect">The present effect to work with.</param>
        /// <returns>If the effect was updated.</returns>
        bool UpdatePreviewEffect(ICellPresentEffect cellPresentEffect);
        
        /// <summary>
        /// Perform actions during a periodically.
        /// </summary>
        /// <returns>If subsequent calls should be made to the period callback procedure.</returns>
        bool PeriodCallback();

        /// <summary>
        /// Update the status of the preview effect.
        /// </summary>
        /// <param name="active">If the effect is active, or no longer being hovered over.</param>
        void OnBackgroundUpdate(bool active);

        /// <summary>
        /// Save any settings as required
        /// </summary>
        void SaveSettings();
    }
}
