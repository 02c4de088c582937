/*
 * The contract a message bar item uses to reach its host: the current page container, page,
 * document and views, the application services, and CloseMessageBar to dismiss the bar.
 */
using DataEdit.Engine.Document.Interface;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;

namespace DataEdit.WPFGUI.ViewWindow.Main.Notification.Interface
{
    public interface IMessageBarHost
    {

        IPageContainer DocumentContainer { get; }

        IPage CurrentPage { get; }

        IPageData DocumentPage { get; }

        Engine.Document.DataDocument DocumentData { get; }

        IDocumentView ViewPage { get; }

        IDataView DocumentView { get; }




        WelmeLio.ApplicationCore.Boot.Interfaces.IAppEnvironmentService AppEnvironment { get; }

        WelmeLio.ApplicationCore.Boot.Interfaces.IAppFacilitiesService AppFacilities { get; }

        WelmeLio.ApplicationCore.Boot.Interfaces.IAppProductService AppProduct { get; }

        WelmeLio.ApplicationCore.Boot.Interfaces.IAppLicenseService AppLicenses { get; }

        IDataEditResourceService ResourceService { get; }

        /// <summary>
        /// In MessageBarHostModel this sets the current item to null, which disposes the item being
        /// shown.
        /// </summary>
        void CloseMessageBar();
    }
}
