using System;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using DataEdit.Engine.Actions.AsyncView;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.Graph.Interface
{
    /// <summary>
    /// Interface for Graph Data Selection
    /// </summary>
    public interface IGraphDataSelection : IDisposable
    {
        /// <summary>
        /// The data type of the X-Axis.
        /// </summary>
        TextType XAxisType { get; }

        /// <summary>
        /// The data type of the Y-Axis.
        /// </summary>
        TextType YAxisType { get; }

        /// <summary>
        /// Initialise the panel
        /// </summary>
        void Initialise();

        /// <summary>
        /// Make the graph calculate parameter based on the current content.
        /// </summary>
        /// <returns>The generated instance, or null to indicate not available.</returns>
        GraphCalculateParams MakeActionParameters();

        /// <summary>
        ///     Set the background process state.
        /// </summary>
        /// <param name="active">The process state to set.</param>
        void OnBackgroundUpdate(bool active);
    }
}
