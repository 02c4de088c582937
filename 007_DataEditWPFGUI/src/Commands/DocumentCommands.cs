/*
 * Defines the document-level commands as static fields, grouped into creating, importing, printing
 * and exporting, and opening, saving and closing documents. One explicit static constructor fills
 * every field before the first read of any of them, following the same region order as the field
 * declarations. Each command gets a title, a "Document: Action" label and the owner type, then an
 * image key and help text. Several commands share an image key, so their titles and help texts are
 * what set them apart.
 */
using WelmeLio.Core.WPFGUI.Command.Model;
namespace DataEdit.WPFGUI.Commands
{
    /// <summary>
    /// A static class with only command fields. The regions group them by purpose, and two regions
    /// share the name "Document Commands".
    /// </summary>
    public static class DocumentCommands
    {
        #region Types

        #region Document Commands

        /// <summary>
        /// These creation commands differ by source: an empty document, the Clipboard, an import,
        /// or the current View.
        /// </summary>
        public static RoutedRPSCommand DocumentNew;
        public static RoutedRPSCommand DocumentNewClipboard;
        public static RoutedRPSCommand DocumentNewImport;
        public static RoutedRPSCommand DocumentNewView;

        #endregion

        #region Document Edit Commands

        /// <summary>
        /// Unlike the DocumentNew group, these import into the existing document. Append adds the
        /// data to it, Join joins it, and ImportClipboard pastes with custom parsing.
        /// </summary>
        public static RoutedRPSCommand DocumentImportAppend;
        public static RoutedRPSCommand DocumentImportJoin;
        public static RoutedRPSCommand DocumentImportClipboard;

        #endregion

        #region Print and Export Commands
        /// <summary>
        /// Print and DocumentExportToExcel work from the current view. DocumentExportToExcelAll
        /// covers every open document, and DocumentExport targets a file or the Clipboard.
        /// </summary>
        public static RoutedRPSCommand DocumentPrint;
        public static RoutedRPSCommand DocumentExport;
        public static RoutedRPSCommand DocumentExportToExcel;
        public static RoutedRPSCommand DocumentExportToExcelAll;
        #endregion

        #region Document Commands
        /// <summary>
        /// The file lifecycle group: open, close variants, save variants, reload and refresh, lock
        /// and unlock, and copying the document's name or paths.
        /// </summary>
        public static RoutedRPSCommand DocumentOpen;
        public static RoutedRPSCommand DocumentClose;
        public static RoutedRPSCommand DocumentCloseAll;
        public static RoutedRPSCommand DocumentCloseAllExclusive;
        public static RoutedRPSCommand DocumentCloseAllSaved;
        public static RoutedRPSCommand DocumentSave;
        public static RoutedRPSCommand DocumentSaveAs;
        public static RoutedRPSCommand DocumentSaveViewAs;
        public static RoutedRPSCommand DocumentsSaveAll;
        public static RoutedRPSCommand DocumentReload;
        public static RoutedRPSCommand DocumentRefresh;
        public static RoutedRPSCommand DocumentLock;
        public static RoutedRPSCommand DocumentUnlock;
        public static RoutedRPSCommand DocumentCopyName;
        public static RoutedRPSCommand DocumentCopyPath;
        public static RoutedRPSCommand DocumentCopyFilePath;
        #endregion

        #endregion

        #region Constructors
        /// <summary>
        /// The runtime runs this once, before any field is first read. The three statements per
        /// command must stay together, so that a field is never left constructed but without its
        /// image key and help text.
        /// </summary>
        static DocumentCommands()
        {
            #region Document Commands
            DocumentNew = new RoutedRPSCommand("New Document", "Document: New", typeof(DocumentCommands));
            DocumentNew.ImageResource = "create-new";
            DocumentNew.HelpText = "Create a new, empty Document.";
            DocumentNewClipboard = new RoutedRPSCommand("New From Clipboard", "Document: New - Clipboard", typeof(DocumentCommands));
            DocumentNewClipboard.ImageResource = "folder-open-filled-clipboard";
            DocumentNewClipboard.HelpText = "Create a new Document from the contents of the Clipboard.";
            // DocumentNewImport, DocumentImportAppend and DocumentImportJoin all use the
            // "import-from-csv" image key.
            DocumentNewImport = new RoutedRPSCommand("New From Import", "Document: New - Import", typeof(DocumentCommands));
            DocumentNewImport.ImageResource = "import-from-csv";
            DocumentNewImport.HelpText = "Create a new Document from the Import.";
            DocumentNewView = new RoutedRPSCommand("New From View", "Document: New - View", typeof(DocumentCommands));
            DocumentNewView.ImageResource = "table-layers";
            DocumentNewView.HelpText = "Create a new Document from the current View.";
            #endregion

            #region Document Edit Commands
            DocumentImportAppend = new RoutedRPSCommand("Import Append", "Document: Import - Append", typeof(DocumentCommands));
            DocumentImportAppend.ImageResource = "import-from-csv";
            DocumentImportAppend.HelpText = "Import data from a file or the Clipboard and append it to the document.";
            DocumentImportJoin = new RoutedRPSCommand("Import Join", "Document: Import - Join", typeof(DocumentCommands));
            DocumentImportJoin.ImageResource = "import-from-csv";
            DocumentImportJoin.HelpText = "Import data from a file or the Clipboard and join it to the document.";
            // Compared with DocumentNewClipboard, this pastes the Clipboard into the current
            // document instead of creating a new one.
            DocumentImportClipboard = new RoutedRPSCommand("Import Clipboard", "Document: Import - Clipboard", typeof(DocumentCommands));
            DocumentImportClipboard.ImageResource = "clipboard-paste-merge-formatting";
            DocumentImportClipboard.HelpText = "Paste the contents of the clipboard into the Document with custom parsing.";
            #endregion

            #region Print and Export Commands
            DocumentPrint = new RoutedRPSCommand("Print ", "Document: Print", typeof(DocumentCommands));
            DocumentPrint.ImageResource = "printer-filled";
            DocumentPrint.HelpText = "Print the current Document View.";
            DocumentExport = new RoutedRPSCommand("Export ", "Document: Export", typeof(DocumentCommands));
            DocumentExport.ImageResource = "export-to-csv";
            DocumentExport.HelpText = "Export data to a file or the Clipboard.";
            // Both Excel export commands share the "export-to-excel" key and differ only in scope:
            // the current view, or all open documents.
            DocumentExportToExcel = new RoutedRPSCommand("Export To Excel", "Document: Export - Excel", typeof(DocumentCommands));
            DocumentExportToExcel.ImageResource = "export-to-excel";
            DocumentExportToExcel.HelpText = "Export the current view to Excel.";
            DocumentExportToExcelAll = new RoutedRPSCommand("Export all documents To Excel", "Document: Export - Excel All", typeof(DocumentCommands));
            DocumentExportToExcelAll.ImageResource = "export-to-excel";
            DocumentExportToExcelAll.HelpText = "Export all the open documents to Excel.";
            #endregion

            #region Document Commands

            DocumentOpen = new RoutedRPSCommand("Open Document", "Document: Open", typeof(DocumentCommands));
            DocumentOpen.ImageResource = "folder-open-filled";
            DocumentOpen.HelpText = "Open an existing Document.";
            DocumentClose = new RoutedRPSCommand("Close Document", "Document: Close", typeof(DocumentCommands));
            DocumentClose.ImageResource = "close";
            DocumentClose.HelpText = "Close the current Document.";
            // The three bulk-close variants differ in which documents stay open: none, the current
            // one, or those with unsaved changes.
            DocumentCloseAll = new RoutedRPSCommand("Close All Documents", "Document: Close - All", typeof(DocumentCommands));
            DocumentCloseAll.ImageResource = "close-all";
            DocumentCloseAll.HelpText = "Close all open Documents.";
            DocumentCloseAllExclusive = new RoutedRPSCommand("Close All Documents except current", "Document: Close - All Exclusive", typeof(DocumentCommands));
            DocumentCloseAllExclusive.ImageResource = "close-all-document";
            DocumentCloseAllExclusive.HelpText = "Close all open Documents excluding the current one.";
            DocumentCloseAllSaved = new RoutedRPSCommand("Close All Documents that are saved", "Document: Close - All Saved", typeof(DocumentCommands));
            DocumentCloseAllSaved.ImageResource = "close-all-save";
            DocumentCloseAllSaved.HelpText = "Close all open Documents that have no unsaved changes.";
            // The save commands differ by target. Save writes the document as it is, SaveAs takes
            // a new name or format, SaveViewAs writes the currently visible layout, and
            // DocumentsSaveAll covers every open document.
            DocumentSave = new RoutedRPSCommand("Save Document", "Document: Save", typeof(DocumentCommands));
            DocumentSave.ImageResource = "save-filled";
            DocumentSave.HelpText = "Save the existing Document.";
            DocumentSaveAs = new RoutedRPSCommand("Save As", "Document: Save As", typeof(DocumentCommands));
            DocumentSaveAs.ImageResource = "save-as-filled";
            DocumentSaveAs.HelpText = "Save the existing Document, with a new name or format.";
            DocumentSaveViewAs = new RoutedRPSCommand("Save View As", "Document: Save View As", typeof(DocumentCommands));
            DocumentSaveViewAs.ImageResource = "save-as-filled-browse";
            DocumentSaveViewAs.HelpText = "Save the view of the existing Document, with the currently visible layout.";
            DocumentsSaveAll = new RoutedRPSCommand("Save All", "Documents: Save All", typeof(DocumentCommands));
            DocumentsSaveAll.ImageResource = "save-all-filled";
            DocumentsSaveAll.HelpText = "Save all the currently open Documents.";
            // By their help texts, Reload discards all changes, while Refresh reloads only where
            // rows and columns match.
            DocumentReload = new RoutedRPSCommand("Reload Document", "Document: Reload", typeof(DocumentCommands));
            DocumentReload.ImageResource = "document-type-spreadsheet-update";
            DocumentReload.HelpText = "Reload the current Document, resetting all changes.";
            DocumentRefresh = new RoutedRPSCommand("Refresh Document", "Document: Refresh", typeof(DocumentCommands));
            DocumentRefresh.ImageResource = "document-type-spreadsheet-refresh";
            DocumentRefresh.HelpText = "Reload the current Document, where rows and columns match.";
            // Lock makes the document read only, and Unlock makes it editable again.
            DocumentLock = new RoutedRPSCommand("Lock Document", "Document: Lock", typeof(DocumentCommands));
            DocumentLock.ImageResource = "padlock-round-filled";
            DocumentLock.HelpText = "Lock the current Document and make it read only.";
            DocumentUnlock = new RoutedRPSCommand("Unlock Document", "Document: Unlock", typeof(DocumentCommands));
            DocumentUnlock.ImageResource = "padlock-round-open-filled";
            DocumentUnlock.HelpText = "Unlock the current Document and make it editable.";
            // The three copy commands share the "clipboard-copy" image key. Their titles separate
            // them: the document name, its path, and its full file path.
            DocumentCopyName = new RoutedRPSCommand("Copy Document Name", "Document: Copy Name", typeof(DocumentCommands));
            DocumentCopyName.ImageResource = "clipboard-copy";
            DocumentCopyName.HelpText = "CopyName the current Document and make it editable.";
            DocumentCopyPath = new RoutedRPSCommand("Copy Document Path", "Document: Copy Path", typeof(DocumentCommands));
            DocumentCopyPath.ImageResource = "clipboard-copy";
            DocumentCopyPath.HelpText = "CopyPath the current Document and make it editable.";
            DocumentCopyFilePath = new RoutedRPSCommand("Copy Document Full Path", "Document: Copy File Path", typeof(DocumentCommands));
            DocumentCopyFilePath.ImageResource = "clipboard-copy";
            DocumentCopyFilePath.HelpText = "CopyFilePath the current Document and make it editable.";
            #endregion
        }

        #endregion
    }
}
