using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.PagePerRow.Commands;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataEdit.WPFGUI.ViewWindow.PagePerRow.Params {
    /// <summary>
    /// This is a class that contains the parameters that are used for creating the main window.
    /// </summary>
    public class PagePerRowParams {
        //-- Constants & Static Readonlys

        //-- Enums

        //-- Delegates

        //--Events

        //-- Variables 
        readonly IPageContainer _documentContainer;
        int? _rowNumber;
        string _gesturesPath;

        //-- Constructors

        public PagePerRowParams(IPageContainer documentContainer) {
            _documentContainer = documentContainer;
        }

        //-- Methods: Loading & Saving

        //-- Methods: Database

        //-- Methods: Private & Protected

        //-- Methods: Public  

        //-- Properties

        public IPageContainer DocumentContainer => _documentContainer;

        /// <summary>
        /// Null when there is no container or no current document, so callers must check before
        /// use.
        /// </summary>
        public IPageData DocumentEdit => _documentContainer?.DocumentCurrent;

        /// <summary>
        /// Walks container, document and view; any missing link yields null rather than throwing.
        /// </summary>
        public IDocumentView GridEdit => _documentContainer?.DocumentCurrent?.ViewCurrent;

        /// <summary>
        /// The data view the row editors navigate; null whenever any link in the chain is missing.
        /// </summary>
        public View ViewEdit => _documentContainer?.DocumentCurrent?.ViewCurrent?.DocumentView?.DataView;


        /// <summary>
        /// Kept as stored, with no clamping or base conversion here.
        /// </summary>
        public int? RowNumber { get => _rowNumber; set => _rowNumber = value; }

        /// <summary>
        /// Does nothing unless GesturesPath has been set to an existing file.
        /// </summary>
        internal void LoadGestures() {
            GestureMacros.LoadGestures(_gesturesPath);
        }

        public string GesturesPath { get => _gesturesPath; set => _gesturesPath = value; }

        //-- Destructors

    } //Class ~ End
} //Namespace ~ End
