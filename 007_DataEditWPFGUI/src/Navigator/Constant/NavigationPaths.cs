/*
 * Builds the slash-separated location strings used for navigation from a few segment names. The
 * segment fields come first, then the top-level panel and activity paths, then leaf paths for each
 * tool appended to an activity path. All of them are static strings set by field initializers,
 * with no logic beyond string interpolation.
 */
namespace DataEdit.WPFGUI.Navigator.Constant
{
    public static class NavigationPaths
    {
        /// <summary>
        /// Static initializers run in declaration order, so these segments must stay above every
        /// path built from them; if moved below, they would still be null and would interpolate as
        /// empty text.
        /// </summary>
        public static string SuperPanels = "SuperPanels";
        public static string Documents = "Documents";
        /// <summary>
        /// The SubPanels segment is spelled "Panels", so PropertiesPath becomes
        /// "Documents/Panels/Properties".
        /// </summary>
        public static string SubPanels = "Panels";
        public static string Views = "Views";
        public static string Activities = "Activities";

        /// <summary>
        /// Locations sits under SuperPanels; the next five paths sit under Documents/Panels.
        /// </summary>
        public static string LocationsPath = $"{SuperPanels}/Locations";
        public static string PropertiesPath = $"{Documents}/{SubPanels}/Properties";
        public static string ViewsPath = $"{Documents}/{SubPanels}/{Views}";
        public static string ViewLayoutPath = $"{Documents}/{SubPanels}/ViewLayout";
        public static string CellEditPath = $"{Documents}/{SubPanels}/CellEdit";
        public static string CommandsPath = $"{Documents}/{SubPanels}/Commands";

        /// <summary>
        /// Activity paths keep literal "#" segments after Documents and after Views, and nothing
        /// here replaces them; for example, SortPath is "Documents/#/Views/#/Activities/Sort".
        /// </summary>
        public static string SearchPath = $"{Documents}/#/{Views}/#/{Activities}/Search";
        public static string ReplacePath = $"{Documents}/#/{Views}/#/{Activities}/Replace";
        public static string ToolBoxPath = $"{Documents}/#/{Views}/#/{Activities}/ToolBox";
        public static string ColumnToolsPath = $"{Documents}/#/{Views}/#/{Activities}/ColumnTools";
        public static string RowToolsPath = $"{Documents}/#/{Views}/#/{Activities}/RowTools";
        public static string CellToolsPath = $"{Documents}/#/{Views}/#/{Activities}/CellTools";
        public static string SortPath = $"{Documents}/#/{Views}/#/{Activities}/Sort";
        public static string DataCleanerPath = $"{Documents}/#/{Views}/#/{Activities}/DataCleaner";
        public static string SummaryPath = $"{Documents}/#/{Views}/#/{Activities}/Summary";
        public static string GraphPath = $"{Documents}/#/{Views}/#/{Activities}/Graph";

        /// <summary>
        /// Search and Replace leaves share names such as Text_Replace; they stay distinct only
        /// through their parent path.
        /// </summary>
        public static string Search_Text = $"{SearchPath}/Text_Replace";
        public static string Search_Number = $"{SearchPath}/Number_Replace";
        public static string Search_DateTime = $"{SearchPath}/Datetime_Replace";

        public static string Replace_Text = $"{ReplacePath}/Text_Replace";
        public static string Replace_Number = $"{ReplacePath}/Number_Replace";
        public static string Replace_DateTime = $"{ReplacePath}/Datetime_Replace";
        public static string Replace_Lookup = $"{ReplacePath}/Text_Replace_Lookup";

        /// <summary>
        /// Each tool leaf is appended to ToolBoxPath; for example, ToolBox_TextAdd is
        /// "Documents/#/Views/#/Activities/ToolBox/Text_Add".
        /// </summary>
        public static string ToolBox_TextAdd = $"{ToolBoxPath}/Text_Add";
        public static string ToolBox_TextExpression = $"{ToolBoxPath}/Text_Expression";
        public static string ToolBox_TextRandom = $"{ToolBoxPath}/Text_Random";
        public static string ToolBox_TextPad = $"{ToolBoxPath}/Text_Pad";
        public static string ToolBox_TextRemove = $"{ToolBoxPath}/Text_Remove";
        public static string ToolBox_TextReplace = $"{ToolBoxPath}/Text_Replace";
        public static string ToolBox_TextReplaceLookup = $"{ToolBoxPath}/Text_Replace_lookup";
        public static string ToolBox_TextReverse = $"{ToolBoxPath}/Text_Reverse";
        public static string ToolBox_TextFormat = $"{ToolBoxPath}/Text_Format";
        public static string ToolBox_SpaceAdd = $"{ToolBoxPath}/Space_Add";
        public static string ToolBox_SpaceRemove = $"{ToolBoxPath}/Space_Remove";
        public static string ToolBox_NumberAdd = $"{ToolBoxPath}/Number_Add";
        public static string ToolBox_NumberRemove = $"{ToolBoxPath}/Number_Remove";
        public static string ToolBox_NumberReplace = $"{ToolBoxPath}/Number_Replace";
        public static string ToolBox_DateTimeAdd = $"{ToolBoxPath}/Datetime_Add";
        public static string ToolBox_DateTimeReplace = $"{ToolBoxPath}/Datetime_Replace";
        public static string ToolBox_ChangeCase = $"{ToolBoxPath}/Change_Case";
        public static string ToolBox_NameSplit = $"{ToolBoxPath}/Name_Split";
        public static string ToolBox_URLSplit = $"{ToolBoxPath}/URL_Split";
        public static string ToolBox_HTMLEncode = $"{ToolBoxPath}/HTML_Encode";
        public static string ToolBox_HTMLExtract = $"{ToolBoxPath}/HTML_Extract";

        /// <summary>
        /// Column tool leaves hang under ColumnToolsPath, giving for instance
        /// "Documents/#/Views/#/Activities/ColumnTools/Column_Merge".
        /// </summary>
        public static string ColumnTools_Split_Char = $"{ColumnToolsPath}/Column_Split_Char";
        public static string ColumnTools_Split_Pos = $"{ColumnToolsPath}/Column_Split_Pos";
        public static string ColumnTools_Merge = $"{ColumnToolsPath}/Column_Merge";
        public static string ColumnTools_Pivot = $"{ColumnToolsPath}/Column_Pivot";

        /// <summary>
        /// Row tool leaves are built the same way under RowToolsPath.
        /// </summary>
        public static string RowTools_Split = $"{RowToolsPath}/Row_Split";
        public static string RowTools_Merge = $"{RowToolsPath}/Row_Merge";
        public static string RowTools_Pivot = $"{RowToolsPath}/Row_Pivot";
        public static string RowTools_DeleteDuplicate = $"{RowToolsPath}/Row_Delete_Duplicate";
        public static string RowTools_DeleteEmpty = $"{RowToolsPath}/Row_Delete_Empty";

        /// <summary>
        /// Cell fill leaves are built under CellToolsPath, such as
        /// "Documents/#/Views/#/Activities/CellTools/Cell_Fill_Step".
        /// </summary>
        public static string CellTools_FillStep = $"{CellToolsPath}/Cell_Fill_Step";
        public static string CellTools_FillCalculated = $"{CellToolsPath}/Cell_Fill_Calculated";
        public static string CellTools_FillExpression = $"{CellToolsPath}/Cell_Fill_Expression";
        public static string CellTools_FillLookup = $"{CellToolsPath}/Cell_Fill_Lookup";
    }
}
