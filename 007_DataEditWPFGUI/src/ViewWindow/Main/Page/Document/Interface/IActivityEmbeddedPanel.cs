/*
 * Disposable panel embedded in an activity panel, exposing its parent, preview-effect updates and
 * background-update notification.
 */
using System;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Interface
{
    public interface IActivityEmbeddedPanel : IDisposable
    {
        IActivityPanel Parent { get; }

        bool UpdatePreviewEffect(ICellPresentEffect cellPresentEffect);
        void OnBackgroundUpdate(bool active);
    }
}
