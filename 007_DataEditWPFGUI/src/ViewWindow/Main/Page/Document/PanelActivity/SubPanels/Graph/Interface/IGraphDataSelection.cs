/*
 * Chooses graph data: the text types of both axes, initialisation, building of calculation
 * parameters and background-update notification.
 */
using System;
using DataEdit.Engine.Actions.AsyncView;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.SubPanels.Graph.Interface
{
    public interface IGraphDataSelection : IDisposable
    {
        TextType XAxisType { get; }
        TextType YAxisType { get; }
        void Initialise();

        GraphCalculateParams MakeActionParameters();
        void OnBackgroundUpdate(bool active);
    }
}
