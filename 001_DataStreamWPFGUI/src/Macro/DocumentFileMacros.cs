/*
 * Helpers that take a view manager. One reports whether a view exists for any main window model.
 * The other puts a message in the banner of the main window bound to a given model, and does
 * nothing if there is no such view.
 */
using DataStream.WPFGUI.WindowView.Main;
using WelmeLio.Core.MVVM.EntityRelationship.Service;

namespace DataStream.WPFGUI.Macro;

/////////////////////////////////////////////////////////////////////////

public static class DocumentFileMacros
{

    public static bool Document_HasWindowOpen(IViewManagerService viewManager) => viewManager.FindView<WindowMainModel>(m => true) != null;

    public static void Document_ShowMessage(IViewManagerService viewManager, WindowMainModel mainModel, string message)
    {
        WindowMain mainView = viewManager.FindModelsView<WindowMain>(mainModel);
        if (mainView != null)
        {
            WelmeLio.ApplicationCore.WPF.Banner.Helper.BannerHelper.UpdateBannerMessage(mainView, message);
        }
    }
}
