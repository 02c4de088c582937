/*
 * Helpers that query the view manager. One reports whether any main window view is registered. The
 * other finds the banner window bound to a given main model and updates its message.
 */
using WelmeLio.ApplicationCore.WPF.Banner.Helper;
using WelmeLio.ApplicationCore.WPF.Banner.Interfaces;
using DataEdit.WPFGUI.ViewWindow.Main;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using WelmeLio.Core.MVVM.EntityRelationship.Service;
using System.Windows;

namespace DataEdit.WPFGUI.Macro
{
    public static class DocumentFileMacros
    {
        public static bool Document_HasWindowOpen(IViewManagerService viewManager)
        {
            // The predicate accepts every candidate, so this only tells whether at least one view
            // of that model type exists.
            return viewManager.FindView<WindowMainBaseModel>(_ => true) != null;
        }

        public static void Document_ShowMessage(IViewManagerService viewManager, WindowMainBaseModel mainModel, string message)
        {
            IBannerWindow _view = viewManager.FindModelsView<IBannerWindow>(mainModel);
            // If no banner view is bound to the model, the message is dropped without any error.
            if (_view != null)
            { BannerHelper.UpdateBannerMessage(_view as Window, message); }
        }
    }
}
