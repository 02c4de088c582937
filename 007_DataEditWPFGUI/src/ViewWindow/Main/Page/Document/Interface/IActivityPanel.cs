/*
 * Disposable activity panel of a document page: its title, panel type, MinuminHeight, owning page
 * and data view, active state, update-all and refresh commands, and saving and loading of its
 * state.
 */
using System;
using System.Windows.Input;
using DataEdit.Engine.Document.Interface;
using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Interface
{
    public interface IActivityPanel: IDisposable
    {
        bool ShowClose { get; }
        string Title { get; }
        ActivityPanelType PanelType { get; }
        int MinuminHeight { get; }
        IPageDocument DocumentPage { get; }
        IDataView DocumentView { get; }

        bool IsActive { get; set; }

        // Commands
        ICommand CommandUpdateAll { get;}
        ICommand CommandRefresh { get;}

        void SaveState();
        void LoadState();
    }
}
