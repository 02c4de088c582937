using WelmeLio.Core.WPFGUI.Command.Model;
namespace DataEdit.WPFGUI.Commands
{
    /// <summary>
    /// Defines User interface for grid view commands
    /// </summary>
    public static class GridViewCommands
    {
        /// <summary>
        /// command to select the full row uptil the last selected and first selected cell
        /// </summary>
        public static RoutedRPSCommand SelectRow = new RoutedRPSCommand("Select Row", "Select: Row", typeof(GridViewCommands))
        {
            ImageResource = "tool-select-single-row",
            HelpText = "Expand the current selection to the entire Row(s).",
        };
        /// <summary>
        /// command to select the full column uptil the last selected and first selected cell
        /// </summary>
        public static RoutedRPSCommand SelectColumn = new RoutedRPSCommand("Select Column", "Select: Column", typeof(GridViewCommands))
        {
            ImageResource = "tool-select-single-column",
            HelpText = "Expand the current selection to the entire Column(s).",
        };
        /// <summary>
        /// command to select the cells uptil the last selected and first selected cell
        /// </summary>
        public static RoutedRPSCommand SelectCells = new RoutedRPSCommand("Select Cells", "Select: Cells", typeof(GridViewCommands))
        {
            ImageResource = "tool-select-rectangle",
            HelpText = "Convert the current selection from Row(s)/Column(s) to Cell(s).",
        };
        /// <summary>
        /// command to select all cells of the grid view
        /// </summary>
        public static RoutedRPSCommand SelectAll = new RoutedRPSCommand("Select All", "Select: All", typeof(GridViewCommands))
        {
            ImageResource = "select-all",
            HelpText = "Select the entire contents of the Document.",
        };
        /// <summary>
        /// command to deselect all cells of the grid view
        /// </summary>
        public static RoutedRPSCommand SelectNone = new RoutedRPSCommand("Select None", "Select: None", typeof(GridViewCommands))
        {
            ImageResource = "select-none",
            HelpText = "Clear the Documents current selection.",
        };
        /// <summary>
        /// command to copy the selected rows as html
        /// </summary>
        public static RoutedRPSCommand CopyHTML = new RoutedRPSCommand("Selection as HTML", "Copy: HTML", typeof(GridViewCommands))
        {
            ImageResource = "clipboard-copy-blank-format-html",
            HelpText = "Copy the current selection to the clipboard in HTML format.",
        };
        /// <summary>
        /// command to copy all the rows as html
        /// </summary>
        public static RoutedRPSCommand CopyHTMLAll = new RoutedRPSCommand("Document as HTML", "Copy: HTML - All", typeof(GridViewCommands))
        {
            ImageResource = "clipboard-copy-blank-format-html",
            HelpText = "Copy the document to the clipboard in HTML format.",
        };
        /// <summary>
        /// command to copy the selected rows as markdown
        /// </summary>
        public static RoutedRPSCommand CopyMarkdown = new RoutedRPSCommand("Selection as Markdown", "Copy: Markdown", typeof(GridViewCommands))
        {
            ImageResource = "clipboard-copy-note",
            HelpText = "Copy the current selection to the clipboard in Markdown format.",
        };
        /// <summary>
        /// command to copy all the rows as markdown
        /// </summary>
        public static RoutedRPSCommand CopyMarkdownAll = new RoutedRPSCommand("Document as Markdown", "Copy: Markdown - All", typeof(GridViewCommands))
        {
            ImageResource = "clipboard-copy-note",
            HelpText = "Copy the document to the clipboard in Markdown format.",
        };
        /// <summary>
        /// command to copy the name of the selected columns
        /// </summary>
        public static RoutedRPSCommand CopyColumnNames = new RoutedRPSCommand("Copy Column Names", "Copy: Column Names", typeof(GridViewCommands))
        {
            ImageResource = "clipboard-copy-blank-edit",
            HelpText = "Copy the names of the selected columns to the clipboard.",
        };
        /// <summary>
        /// command to copy the name of all columns
        /// </summary>
        public static RoutedRPSCommand CopyColumnNamesAll = new RoutedRPSCommand("Copy All Column Names", "Copy: Column Names - All", typeof(GridViewCommands))
        {
            ImageResource = "clipboard-copy-blank-edit-filled",
            HelpText = "Copy the names of all the columns to the clipboard.",
        };
        /// <summary>
        /// command list of names of the selected columns
        /// </summary>
        public static RoutedRPSCommand CopyColumnNameList = new RoutedRPSCommand("Copy Column Name List", "Copy: Column Name List", typeof(GridViewCommands))
        {
            ImageResource = "clipboard-copy-blank-edit",
            HelpText = "Copy the names of the selected columns to the clipboard, line separated.",
        };
        /// <summary>
        /// command to list all columns name
        /// </summary>
        public static RoutedRPSCommand CopyColumnNameListAll = new RoutedRPSCommand("Copy All Column Name List", "Copy: Column Name List - All", typeof(GridViewCommands))
        {
            ImageResource = "clipboard-copy-blank-edit-filled",
            HelpText = "Copy the names of all the columns to the clipboard, line separated.",
        };
        /// <summary>
        /// command to insert rows from clipboard into the document
        /// </summary>
        public static RoutedRPSCommand PasteInsert = new RoutedRPSCommand("Paste Insert", "Paste: Insert", typeof(GridViewCommands))
        {
            ImageResource = "clipboard-arrow-left-2",
            HelpText = "Paste the contents of the clipboard into the Document at the current position in the Document.",
        };
        /// <summary>
        /// command to append rows from clipboard into the document
        /// </summary>
        public static RoutedRPSCommand PasteAppend = new RoutedRPSCommand("Paste Append", "Paste: Append", typeof(GridViewCommands))
        {
            ImageResource = "clipboard-arrow-down-2",
            HelpText = "Paste the contents of the clipboard into the Document at the end of the Document.",
        };
        /// <summary>
        /// command to paste values and column references only if not empty
        /// </summary>
        public static RoutedRPSCommand PasteTransparent = new RoutedRPSCommand("Paste Transparent", "Paste: Transparent", typeof(GridViewCommands))
        {
            ImageResource = "clipboard-cleanup",
            HelpText = "Paste the contents of the clipboard into the Document but don't overwrite if the source is empty.",
        };
        /// <summary>
        /// command to zoom in
        /// </summary>
        public static RoutedRPSCommand ZoomIn = new RoutedRPSCommand("Zoom In", "Zoom: In", typeof(GridViewCommands))
        {
            ImageResource = "zoom-in",
            HelpText = string.Empty,
        };
        /// <summary>
        /// command to zoom out
        /// </summary>
        public static RoutedRPSCommand ZoomOut = new RoutedRPSCommand("Zoom Out", "Zoom: Out", typeof(GridViewCommands))
        {
            ImageResource = "zoom-out",
            HelpText = string.Empty,
        };
        /// <summary>
        /// command to reset zoom
        /// </summary>
        public static RoutedRPSCommand ZoomReset = new RoutedRPSCommand("Zoom Reset", "Zoom: Reset", typeof(GridViewCommands))
        {
            ImageResource = "zoom-cancel",
            HelpText = string.Empty,
        };
        /// <summary>
        /// gets and sets command to AutoSize Column Width
        /// </summary>
        public static RoutedRPSCommand AutoSizeColumnWidth = new RoutedRPSCommand("Auto Size Column Width", "Auto Size: Column Width", typeof(GridViewCommands))
        {
            ImageResource = "cell-size-width",
            HelpText = "Automatically change the column width of the visible rows to the cell contents.",
        };
        /// <summary>
        /// gets and sets command to AutoSize Row Height Single Line
        /// </summary>
        public static RoutedRPSCommand AutoSizeRowHeightSingle = new RoutedRPSCommand("Auto Size Row Height - Single", "Auto Size: Row Height - Single", typeof(GridViewCommands))
        {
            ImageResource = "cell-size-height-cancel-2",
            HelpText = "Set the height of all rows to a single line.",
        };
        /// <summary>
        /// gets and sets command to AutoSize Row Height Multi Line
        /// </summary>
        public static RoutedRPSCommand AutoSizeRowHeightMulti = new RoutedRPSCommand("Auto Size Row Height - Multi", "Auto Size: Row Height - Multi", typeof(GridViewCommands))
        {
            ImageResource = "cell-size-height-list",
            HelpText = "Calculate the row height from the number of lines in its cells.",
        };
        /// <summary>
        /// gets and sets command to AutoSize Row Height Wrap
        /// </summary>
        public static RoutedRPSCommand AutoSizeRowHeightWrap = new RoutedRPSCommand("Auto Size Row Height - Wrap", "Auto Size: Row Height - Wrap", typeof(GridViewCommands))
        {
            ImageResource = "cell-size-height",
            HelpText = "Calculate the row height from the contents of its cells.",
        };
        /// <summary>
        /// gets and sets command to load view layout set from file
        /// </summary>
        public static RoutedRPSCommand ViewSetLoad = new RoutedRPSCommand("Load View Set", "View Set: Load", typeof(NavigationExCommands))
        {
            ImageResource = "folder-open-filled",
            HelpText = "Load one or more views from a file and apply it to the current document.",
        };
        /// <summary>
        /// gets and sets command to save the current view layout to a file
        /// </summary>
        public static RoutedRPSCommand ViewSetSave = new RoutedRPSCommand("Save View Set", "View Set: Save", typeof(NavigationExCommands))
        {
            ImageResource = "save-filled",
            HelpText = "Save the current views to a file.",
        };
        /// <summary>
        /// gets and sets command to copy the current view layout to the clipboard
        /// </summary>
        public static RoutedRPSCommand ViewLayoutCopy = new RoutedRPSCommand("Copy View Layout", "View Layout: Copy", typeof(NavigationExCommands))
        {
            ImageResource = "clipboard-copy",
            HelpText = "Copy the current view layout to the clipboard.",
        };
        /// <summary>
        /// gets and sets command to paste the copied view layout to the current view
        /// </summary>
        public static RoutedRPSCommand ViewLayoutPaste = new RoutedRPSCommand("Paste View Layout", "View Layout: Paste", typeof(NavigationExCommands))
        {
            ImageResource = "clipboard-paste",
            HelpText = "Paste the copied view layout to the current view.",
        };
        /// <summary>
        /// gets and sets command to paste the copied view layout to all views
        /// </summary>
        public static RoutedRPSCommand ViewLayoutPasteAll = new RoutedRPSCommand("Paste View Layout to All", "View Layout: Paste All", typeof(NavigationExCommands))
        {
            ImageResource = "clipboard-paste",
            HelpText = "Paste the copied view layout to all the document views.",
        };
        /// <summary>
        /// gets and sets command to create a new empty view layout
        /// </summary>
        public static RoutedRPSCommand ViewLayoutNew = new RoutedRPSCommand("Create a new empty View Layout", "View Layout: New", typeof(NavigationExCommands))
        {
            ImageResource = "create-new",
            HelpText = "Open a new empty View Layout.",
        };
        /// <summary>
        /// gets and sets command to open the current view layout
        /// </summary>
        public static RoutedRPSCommand ViewLayoutOpenCurrent = new RoutedRPSCommand("Open the current View Layout", "View Layout: Open Current", typeof(NavigationExCommands))
        {
            ImageResource = "control-listview-browse",
            HelpText = "Open the View Layout from the View currently being displayed.",
        };
        /// <summary>
        /// gets and sets command to open a copied view layout from the clipboard
        /// </summary>
        public static RoutedRPSCommand ViewLayoutOpenClipboard = new RoutedRPSCommand("Open a View Layout from Clipboard", "View Layout: Open Clipboard", typeof(NavigationExCommands))
        {
            ImageResource = "folder-open-filled-clipboard",
            HelpText = "Open a View Layout previously copied to the clipboard.",
        };
        /// <summary>
        /// gets and sets command to open a saved view layout from a file
        /// </summary>
        public static RoutedRPSCommand ViewLayoutOpenFile = new RoutedRPSCommand("Open a View Layout from File", "View Layout: Open File", typeof(NavigationExCommands))
        {
            ImageResource = "folder-open-filled",
            HelpText = "Open a View Layout previously saved to disk.",
        };
    }
}
