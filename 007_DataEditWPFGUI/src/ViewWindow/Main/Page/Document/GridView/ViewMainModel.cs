using WelmeLio.Core.Architecture.ZoneManager;
using DataEdit.Engine.Document.Constant;
using DataEdit.Engine.Document.DocumentView;
using DataEdit.Engine.Document.DocumentViewRecord.ViewSet;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView.Shared;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView
{
    /// <summary>
    ///     Represents the main view model for a document view window, providing properties and methods for data
    ///     binding and user interaction within the WPF user interface.
    /// </summary>
    /// <remarks>
    ///     The ViewMainModel class extends the base functionality for document views and is intended for
    ///     use with MVVM patterns. It presents the unfiltered main document view in the user interface.
    /// </remarks>
    public class ViewMainModel : ViewBaseModel<DocumentViewMain>
    {
        #region Constructor

        /// <summary>
        ///     Initialises a new instance of the ViewMainModel class with the specified application zone, document, and
        ///     data view.
        /// </summary>
        /// <param name="modelZone">
        ///     The application zone context in which the view model operates. Must not be null.
        /// </param>
        /// <param name="document">
        ///     The document associated with the view. Must not be null.
        /// </param>
        /// <param name="viewCurrent">
        ///     The current document view to display and manage. Must not be null or disposed.
        /// </param>
        public ViewMainModel(ZoneBase modelZone, IPageDocument document, DocumentViewMain viewCurrent)
            : base(modelZone, document, viewCurrent)
        {
        }

        /// <summary>
        ///     Releases resources used by the object.
        /// </summary>
        /// <remarks>
        ///     This method should be called when the object is no longer needed to release unmanaged
        ///     resources and perform cleanup. After calling this method, the object should not be used.
        /// </remarks>
        protected override void DisposeObject()
        {
            // Nothing to release beyond the base class. The main view holds no timer, task or
            // effects.
            base.DisposeObject();
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        ///     Gets the view type associated with the current instance.
        /// </summary>
        public override DataViewType ViewType => DataViewType.Main;

        #endregion Properties

        #region Serialisation

        /// <summary>
        ///     Initializes the view model using the specified view record configuration.
        /// </summary>
        /// <param name="viewRecord">
        ///     The view set record containing configuration data used to initialize the view model.
        /// </param>
        public override void Initialise(ViewSetRecordShared viewRecord)
        {
            // The main view stores only the shared record settings and has no filter state.
            ViewRecord_ApplyRecord(viewRecord);
        }

        /// <summary>
        ///     Returns a new instance of ViewSetRecordShared that reflects the current state of the view presenter.
        /// </summary>
        /// <returns>
        ///     A ViewSetRecordShared object populated with the latest view configuration and state
        ///     information.
        /// </returns>
        public override ViewSetRecordShared GetRecord()
        {
            // A plain shared record is saved, since this view adds no settings of its own.
            return ViewRecord_ApplyPresenter(new ViewSetRecordShared());
        }

        #endregion Serialisation
    }
}
