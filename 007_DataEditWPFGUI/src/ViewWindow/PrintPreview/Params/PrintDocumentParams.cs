/*
 * Takes the page's document, current data view and grid font once, at construction, so later reads
 * keep those references even if the page's current view changes afterward.
 */
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Document;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.WPFGUI.FontManagment.Model;

namespace DataEdit.WPFGUI.ViewWindow.PrintPreview.Params
{
    public class PrintDocumentParams
    {
        private readonly IPageData _documentPage;
        private readonly DataDocument _documentEdit;
        private readonly View _viewPrint;
        private readonly FontInfo _fontInfo;

        public PrintDocumentParams(IPageData documentPage)
        {
            _documentPage = documentPage;
            _documentEdit = _documentPage.DataDocument;
            // If ViewCurrent or DocumentView is null, this chain throws during construction.
            _viewPrint = documentPage.ViewCurrent.DocumentView.DataView;
            // A page without a grid font still gets a usable font, built from the name "Calibri".
            _fontInfo = documentPage.GridMainFontInfo ?? new FontInfo("Calibri");
        }

        public IPageData DocumentPage => _documentPage;

        public DataDocument DocumentEdit => _documentEdit;

        public View ViewPrint => _viewPrint;

        public FontInfo FontInfo => _fontInfo;
    }
}
