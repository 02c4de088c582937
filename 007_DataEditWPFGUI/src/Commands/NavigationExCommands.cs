/*
 * Declares the editor's routed commands for reaching window areas, panels, tools and views, as
 * public static fields. The static constructor fills all of them in one pass. Each command gets a
 * name in spaced words, a display text with a colon after its group, and this class as the third
 * argument. Because the class has an explicit static constructor, the runtime runs it once, before
 * any field is first read, so every field is already set when a caller sees it.
 */
using WelmeLio.Core.WPFGUI.Command.Model;

namespace DataEdit.WPFGUI.Commands
{
    /// <summary>
    /// Holds the navigation commands: activating window areas, showing activity and detail panels,
    /// opening views and tools, and moving between documents, views, rows and columns.
    /// </summary>
    public static class NavigationExCommands
    {
        #region Types
        /// <summary>
        /// The fields are listed alphabetically, and the constructor sets them in the same order
        /// under one region per prefix. Keeping both lists in step makes a missing assignment easy
        /// to spot; a field left out would stay null.
        /// </summary>
        public static RoutedRPSCommand ActivateAreaActivityPanel;
        public static RoutedRPSCommand ActivateAreaGrid;
        public static RoutedRPSCommand ActivateAreaNavigationPanel;
        public static RoutedRPSCommand ActivateAreaPropertiesPanel;
        /// <summary>
        /// The Activity group has one close command and ten Show commands, and each display text
        /// begins with "Activity: ".
        /// </summary>
        public static RoutedRPSCommand ActivityCloseCurrent;
        public static RoutedRPSCommand ActivityShowCellTools;
        public static RoutedRPSCommand ActivityShowColumnTools;
        public static RoutedRPSCommand ActivityShowDataCleaner;
        public static RoutedRPSCommand ActivityShowGraph;
        public static RoutedRPSCommand ActivityShowReplace;
        public static RoutedRPSCommand ActivityShowRowTools;
        public static RoutedRPSCommand ActivityShowSearch;
        public static RoutedRPSCommand ActivityShowSort;
        public static RoutedRPSCommand ActivityShowSummary;
        public static RoutedRPSCommand ActivityShowToolbox;
        /// <summary>
        /// The Cell and Column groups both carry the word "Tools" in their prefix, and the colon in
        /// their display text comes after it.
        /// </summary>
        public static RoutedRPSCommand CellToolsFillCalculated;
        public static RoutedRPSCommand CellToolsFillExpression;
        public static RoutedRPSCommand CellToolsFillLookup;
        public static RoutedRPSCommand CellToolsFillStep;
        public static RoutedRPSCommand ColumnToolsMerge;
        public static RoutedRPSCommand ColumnToolsPivot;
        public static RoutedRPSCommand ColumnToolsSplitChar;
        public static RoutedRPSCommand ColumnToolsSplitPos;
        /// <summary>
        /// These two share only the leading word "Command", so their display texts place the colon
        /// after different word counts.
        /// </summary>
        public static RoutedRPSCommand CommandDocumentFindShow;
        public static RoutedRPSCommand CommandExecuteShow;
        /// <summary>
        /// The Detail group has one close command and five Show commands, each displayed as
        /// "Detail: ...".
        /// </summary>
        public static RoutedRPSCommand DetailCloseCurrent;
        public static RoutedRPSCommand DetailShowCellView;
        public static RoutedRPSCommand DetailShowCommandList;
        public static RoutedRPSCommand DetailShowDocumentProperties;
        public static RoutedRPSCommand DetailShowViewLayout;
        public static RoutedRPSCommand DetailShowViewList;
        /// <summary>
        /// The only command of the Message group.
        /// </summary>
        public static RoutedRPSCommand MessageBarClose;
        /// <summary>
        /// The Navigate group has ten commands, covering closing, moving between documents and
        /// views, and the Goto commands for rows and columns.
        /// </summary>
        public static RoutedRPSCommand NavigateCloseCurrent;
        public static RoutedRPSCommand NavigateDocumentNext;
        public static RoutedRPSCommand NavigateDocumentPrevious;
        public static RoutedRPSCommand NavigateGotoColumn;
        public static RoutedRPSCommand NavigateGotoColumnWidth;
        public static RoutedRPSCommand NavigateGotoRow;
        public static RoutedRPSCommand NavigateShowLocations;
        public static RoutedRPSCommand NavigateViewMain;
        public static RoutedRPSCommand NavigateViewNext;
        public static RoutedRPSCommand NavigateViewPrevious;
        /// <summary>
        /// The Row group has five commands, each displayed as "Row Tools: ...".
        /// </summary>
        public static RoutedRPSCommand RowToolsDeleteDuplicate;
        public static RoutedRPSCommand RowToolsDeleteEmpty;
        public static RoutedRPSCommand RowToolsMerge;
        public static RoutedRPSCommand RowToolsPivot;
        public static RoutedRPSCommand RowToolsSplit;
        /// <summary>
        /// The largest group, with twenty-one commands under the ToolBox prefix, each displayed as
        /// "Tool Box: ...".
        /// </summary>
        public static RoutedRPSCommand ToolBoxChangeCase;
        public static RoutedRPSCommand ToolBoxDateTimeAdd;
        public static RoutedRPSCommand ToolBoxDateTimeReplace;
        public static RoutedRPSCommand ToolBoxHTMLEncode;
        public static RoutedRPSCommand ToolBoxHTMLExtract;
        public static RoutedRPSCommand ToolBoxNameSplit;
        public static RoutedRPSCommand ToolBoxNumberAdd;
        public static RoutedRPSCommand ToolBoxNumberRemove;
        public static RoutedRPSCommand ToolBoxNumberReplace;
        public static RoutedRPSCommand ToolBoxSpaceAdd;
        public static RoutedRPSCommand ToolBoxSpaceRemove;
        public static RoutedRPSCommand ToolBoxTextAdd;
        public static RoutedRPSCommand ToolBoxTextExpression;
        public static RoutedRPSCommand ToolBoxTextFormat;
        public static RoutedRPSCommand ToolBoxTextPad;
        public static RoutedRPSCommand ToolBoxTextRandom;
        public static RoutedRPSCommand ToolBoxTextRemove;
        public static RoutedRPSCommand ToolBoxTextReplace;
        public static RoutedRPSCommand ToolBoxTextReplaceLookup;
        public static RoutedRPSCommand ToolBoxTextReverse;
        public static RoutedRPSCommand ToolBoxURLSplit;
        /// <summary>
        /// The View group has nine commands, four of them variants of the filter commands.
        /// </summary>
        public static RoutedRPSCommand ViewCloseCurrent;
        public static RoutedRPSCommand ViewDuplicateCurrent;
        public static RoutedRPSCommand ViewShowConstruct;
        public static RoutedRPSCommand ViewShowConstructFromSearch;
        public static RoutedRPSCommand ViewShowDuplicateRows;
        public static RoutedRPSCommand ViewShowFilter;
        public static RoutedRPSCommand ViewShowFilterAddExclusive;
        public static RoutedRPSCommand ViewShowFilterAddInclusive;
        public static RoutedRPSCommand ViewShowQuickFilter;
        #endregion

        #region Constructors
        /// <summary>
        /// All 77 commands are built here. If any one constructor call throws, the class cannot be
        /// used: every later read of any field throws TypeInitializationException.
        /// </summary>
        static NavigationExCommands()
        {
            #region Activate
            // Each call passes the field name spelled as words, then the same words with a colon
            // after the group, then this class. ActivateAreaGrid, for example, gives "Activate
            // Area Grid" and "Activate Area: Grid".
            ActivateAreaActivityPanel = new RoutedRPSCommand("Activate Area Activity Panel", "Activate Area: Activity Panel", typeof(NavigationExCommands));
            ActivateAreaGrid = new RoutedRPSCommand("Activate Area Grid", "Activate Area: Grid", typeof(NavigationExCommands));
            ActivateAreaNavigationPanel = new RoutedRPSCommand("Activate Area Navigation Panel", "Activate Area: Navigation Panel", typeof(NavigationExCommands));
            ActivateAreaPropertiesPanel = new RoutedRPSCommand("Activate Area Properties Panel", "Activate Area: Properties Panel", typeof(NavigationExCommands));
            #endregion
            #region Activity
            // Here the group is the single word "Activity". ActivityShowCellTools gives "Activity
            // Show Cell Tools" and "Activity: Show Cell Tools".
            ActivityCloseCurrent = new RoutedRPSCommand("Activity Close Current", "Activity: Close Current", typeof(NavigationExCommands));
            ActivityShowCellTools = new RoutedRPSCommand("Activity Show Cell Tools", "Activity: Show Cell Tools", typeof(NavigationExCommands));
            ActivityShowColumnTools = new RoutedRPSCommand("Activity Show Column Tools", "Activity: Show Column Tools", typeof(NavigationExCommands));
            ActivityShowDataCleaner = new RoutedRPSCommand("Activity Show Data Cleaner", "Activity: Show Data Cleaner", typeof(NavigationExCommands));
            ActivityShowGraph = new RoutedRPSCommand("Activity Show Graph", "Activity: Show Graph", typeof(NavigationExCommands));
            ActivityShowReplace = new RoutedRPSCommand("Activity Show Replace", "Activity: Show Replace", typeof(NavigationExCommands));
            ActivityShowRowTools = new RoutedRPSCommand("Activity Show Row Tools", "Activity: Show Row Tools", typeof(NavigationExCommands));
            ActivityShowSearch = new RoutedRPSCommand("Activity Show Search", "Activity: Show Search", typeof(NavigationExCommands));
            ActivityShowSort = new RoutedRPSCommand("Activity Show Sort", "Activity: Show Sort", typeof(NavigationExCommands));
            ActivityShowSummary = new RoutedRPSCommand("Activity Show Summary", "Activity: Show Summary", typeof(NavigationExCommands));
            ActivityShowToolbox = new RoutedRPSCommand("Activity Show Toolbox", "Activity: Show Toolbox", typeof(NavigationExCommands));
            #endregion
            #region Cell
            // The colon follows "Tools", so CellToolsFillStep gives "Cell Tools Fill Step" and
            // "Cell Tools: Fill Step".
            CellToolsFillCalculated = new RoutedRPSCommand("Cell Tools Fill Calculated", "Cell Tools: Fill Calculated", typeof(NavigationExCommands));
            CellToolsFillExpression = new RoutedRPSCommand("Cell Tools Fill Expression", "Cell Tools: Fill Expression", typeof(NavigationExCommands));
            CellToolsFillLookup = new RoutedRPSCommand("Cell Tools Fill Lookup", "Cell Tools: Fill Lookup", typeof(NavigationExCommands));
            CellToolsFillStep = new RoutedRPSCommand("Cell Tools Fill Step", "Cell Tools: Fill Step", typeof(NavigationExCommands));
            #endregion
            #region Column
            // Split Char and Split Pos keep the shortened words of their field names in both
            // texts.
            ColumnToolsMerge = new RoutedRPSCommand("Column Tools Merge", "Column Tools: Merge", typeof(NavigationExCommands));
            ColumnToolsPivot = new RoutedRPSCommand("Column Tools Pivot", "Column Tools: Pivot", typeof(NavigationExCommands));
            ColumnToolsSplitChar = new RoutedRPSCommand("Column Tools Split Char", "Column Tools: Split Char", typeof(NavigationExCommands));
            ColumnToolsSplitPos = new RoutedRPSCommand("Column Tools Split Pos", "Column Tools: Split Pos", typeof(NavigationExCommands));
            #endregion
            #region Command
            // Unlike the other groups, the colon here comes after three words, giving "Command
            // Document Find: Show", while the next line puts it after two.
            CommandDocumentFindShow = new RoutedRPSCommand("Command Document Find Show", "Command Document Find: Show", typeof(NavigationExCommands));
            CommandExecuteShow = new RoutedRPSCommand("Command Execute Show", "Command Execute: Show", typeof(NavigationExCommands));
            #endregion
            #region Detail
            // These texts are literals, so renaming a field leaves its texts unchanged unless they
            // are edited too.
            DetailCloseCurrent = new RoutedRPSCommand("Detail Close Current", "Detail: Close Current", typeof(NavigationExCommands));
            DetailShowCellView = new RoutedRPSCommand("Detail Show Cell View", "Detail: Show Cell View", typeof(NavigationExCommands));
            DetailShowCommandList = new RoutedRPSCommand("Detail Show Command List", "Detail: Show Command List", typeof(NavigationExCommands));
            DetailShowDocumentProperties = new RoutedRPSCommand("Detail Show Document Properties", "Detail: Show Document Properties", typeof(NavigationExCommands));
            DetailShowViewLayout = new RoutedRPSCommand("Detail Show View Layout", "Detail: Show View Layout", typeof(NavigationExCommands));
            DetailShowViewList = new RoutedRPSCommand("Detail Show View List", "Detail: Show View List", typeof(NavigationExCommands));
            #endregion
            #region Message
            // Shown as "Message Bar: Close", with the colon after the two-word group.
            MessageBarClose = new RoutedRPSCommand("Message Bar Close", "Message Bar: Close", typeof(NavigationExCommands));
            #endregion
            #region Navigate
            // "Goto" stays one word in both texts, as in NavigateGotoRow, which gives "Navigate
            // Goto Row" and "Navigate: Goto Row".
            NavigateCloseCurrent = new RoutedRPSCommand("Navigate Close Current", "Navigate: Close Current", typeof(NavigationExCommands));
            NavigateDocumentNext = new RoutedRPSCommand("Navigate Document Next", "Navigate: Document Next", typeof(NavigationExCommands));
            NavigateDocumentPrevious = new RoutedRPSCommand("Navigate Document Previous", "Navigate: Document Previous", typeof(NavigationExCommands));
            NavigateGotoColumn = new RoutedRPSCommand("Navigate Goto Column", "Navigate: Goto Column", typeof(NavigationExCommands));
            NavigateGotoColumnWidth = new RoutedRPSCommand("Navigate Goto Column Width", "Navigate: Goto Column Width", typeof(NavigationExCommands));
            NavigateGotoRow = new RoutedRPSCommand("Navigate Goto Row", "Navigate: Goto Row", typeof(NavigationExCommands));
            NavigateShowLocations = new RoutedRPSCommand("Navigate Show Locations", "Navigate: Show Locations", typeof(NavigationExCommands));
            NavigateViewMain = new RoutedRPSCommand("Navigate View Main", "Navigate: View Main", typeof(NavigationExCommands));
            NavigateViewNext = new RoutedRPSCommand("Navigate View Next", "Navigate: View Next", typeof(NavigationExCommands));
            NavigateViewPrevious = new RoutedRPSCommand("Navigate View Previous", "Navigate: View Previous", typeof(NavigationExCommands));
            #endregion
            #region Row
            // As with Cell and Column, the colon comes after "Tools".
            RowToolsDeleteDuplicate = new RoutedRPSCommand("Row Tools Delete Duplicate", "Row Tools: Delete Duplicate", typeof(NavigationExCommands));
            RowToolsDeleteEmpty = new RoutedRPSCommand("Row Tools Delete Empty", "Row Tools: Delete Empty", typeof(NavigationExCommands));
            RowToolsMerge = new RoutedRPSCommand("Row Tools Merge", "Row Tools: Merge", typeof(NavigationExCommands));
            RowToolsPivot = new RoutedRPSCommand("Row Tools Pivot", "Row Tools: Pivot", typeof(NavigationExCommands));
            RowToolsSplit = new RoutedRPSCommand("Row Tools Split", "Row Tools: Split", typeof(NavigationExCommands));
            #endregion
            #region Tool
            // The field prefix ToolBox is split into "Tool Box" in both texts.
            ToolBoxChangeCase = new RoutedRPSCommand("Tool Box Change Case", "Tool Box: Change Case", typeof(NavigationExCommands));
            ToolBoxDateTimeAdd = new RoutedRPSCommand("Tool Box Date Time Add", "Tool Box: Date Time Add", typeof(NavigationExCommands));
            ToolBoxDateTimeReplace = new RoutedRPSCommand("Tool Box Date Time Replace", "Tool Box: Date Time Replace", typeof(NavigationExCommands));
            // Acronyms stay whole: ToolBoxHTMLEncode gives "Tool Box HTML Encode" and "Tool Box:
            // HTML Encode".
            ToolBoxHTMLEncode = new RoutedRPSCommand("Tool Box HTML Encode", "Tool Box: HTML Encode", typeof(NavigationExCommands));
            ToolBoxHTMLExtract = new RoutedRPSCommand("Tool Box HTML Extract", "Tool Box: HTML Extract", typeof(NavigationExCommands));
            ToolBoxNameSplit = new RoutedRPSCommand("Tool Box Name Split", "Tool Box: Name Split", typeof(NavigationExCommands));
            ToolBoxNumberAdd = new RoutedRPSCommand("Tool Box Number Add", "Tool Box: Number Add", typeof(NavigationExCommands));
            ToolBoxNumberRemove = new RoutedRPSCommand("Tool Box Number Remove", "Tool Box: Number Remove", typeof(NavigationExCommands));
            ToolBoxNumberReplace = new RoutedRPSCommand("Tool Box Number Replace", "Tool Box: Number Replace", typeof(NavigationExCommands));
            ToolBoxSpaceAdd = new RoutedRPSCommand("Tool Box Space Add", "Tool Box: Space Add", typeof(NavigationExCommands));
            ToolBoxSpaceRemove = new RoutedRPSCommand("Tool Box Space Remove", "Tool Box: Space Remove", typeof(NavigationExCommands));
            ToolBoxTextAdd = new RoutedRPSCommand("Tool Box Text Add", "Tool Box: Text Add", typeof(NavigationExCommands));
            ToolBoxTextExpression = new RoutedRPSCommand("Tool Box Text Expression", "Tool Box: Text Expression", typeof(NavigationExCommands));
            ToolBoxTextFormat = new RoutedRPSCommand("Tool Box Text Format", "Tool Box: Text Format", typeof(NavigationExCommands));
            ToolBoxTextPad = new RoutedRPSCommand("Tool Box Text Pad", "Tool Box: Text Pad", typeof(NavigationExCommands));
            ToolBoxTextRandom = new RoutedRPSCommand("Tool Box Text Random", "Tool Box: Text Random", typeof(NavigationExCommands));
            ToolBoxTextRemove = new RoutedRPSCommand("Tool Box Text Remove", "Tool Box: Text Remove", typeof(NavigationExCommands));
            ToolBoxTextReplace = new RoutedRPSCommand("Tool Box Text Replace", "Tool Box: Text Replace", typeof(NavigationExCommands));
            ToolBoxTextReplaceLookup = new RoutedRPSCommand("Tool Box Text Replace Lookup", "Tool Box: Text Replace Lookup", typeof(NavigationExCommands));
            ToolBoxTextReverse = new RoutedRPSCommand("Tool Box Text Reverse", "Tool Box: Text Reverse", typeof(NavigationExCommands));
            // The URL acronym is kept whole in the same way as HTML above.
            ToolBoxURLSplit = new RoutedRPSCommand("Tool Box URL Split", "Tool Box: URL Split", typeof(NavigationExCommands));
            #endregion
            #region View
            // Every View text puts the colon after the single word "View".
            ViewCloseCurrent = new RoutedRPSCommand("View Close Current", "View: Close Current", typeof(NavigationExCommands));
            ViewDuplicateCurrent = new RoutedRPSCommand("View Duplicate Current", "View: Duplicate Current", typeof(NavigationExCommands));
            ViewShowConstruct = new RoutedRPSCommand("View Show Construct", "View: Show Construct", typeof(NavigationExCommands));
            ViewShowConstructFromSearch = new RoutedRPSCommand("View Show Construct From Search", "View: Show Construct From Search", typeof(NavigationExCommands));
            ViewShowDuplicateRows = new RoutedRPSCommand("View Show Duplicate Rows", "View: Show Duplicate Rows", typeof(NavigationExCommands));
            ViewShowFilter = new RoutedRPSCommand("View Show Filter", "View: Show Filter", typeof(NavigationExCommands));
            // This line and the next differ only in their last word, in field names and texts
            // alike, so a mix-up between them would not stand out.
            ViewShowFilterAddExclusive = new RoutedRPSCommand("View Show Filter Add Exclusive", "View: Show Filter Add Exclusive", typeof(NavigationExCommands));
            ViewShowFilterAddInclusive = new RoutedRPSCommand("View Show Filter Add Inclusive", "View: Show Filter Add Inclusive", typeof(NavigationExCommands));
            ViewShowQuickFilter = new RoutedRPSCommand("View Show Quick Filter", "View: Show Quick Filter", typeof(NavigationExCommands));
            #endregion
        }
        #endregion
    }
}
