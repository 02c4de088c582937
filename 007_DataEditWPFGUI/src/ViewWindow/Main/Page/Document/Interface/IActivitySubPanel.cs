/*
 * Disposable sub-panel of an activity panel: its title and execute command, creation and update of
 * a grid preview effect, a periodic callback, background-update notification and saving of its
 * settings.
 */
using System;
using System.Windows.Input;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView.Effects;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Interface
{
    public interface IActivitySubPanel : IDisposable
    {
        IActivityPanel Parent { get; }

        string Title { get; }
        ICommand CommandPanelExecute { get; }

        ICellPresentEffect CreatePreviewEffect();
        bool UpdatePreviewEffect(ICellPresentEffect cellPresentEffect);

        bool PeriodCallback();
        void OnBackgroundUpdate(bool active);
        void SaveSettings();
    }
}
