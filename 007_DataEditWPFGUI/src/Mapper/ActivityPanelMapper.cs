/*
 * Maps an activity panel type to a new panel view model bound to the given document view. Every
 * recognised type gets a fresh instance on each call, and no panel is cached or reused.
 */
using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect;

namespace DataEdit.WPFGUI.Mapper
{
    public static class ActivityPanelMapper
    {
        public static IActivityPanel CreatePanelViewModel(ActivityPanelType panelType, IDocumentView gridView)
        {
            switch (panelType)
            {
                case ActivityPanelType.Sort:
                    return new PanelActivitySortModel(gridView);

                case ActivityPanelType.ColumnTools:
                    return new PanelActivityToolsColumnModel(gridView);
                case ActivityPanelType.RowTools:
                    return new PanelActivityToolsRowModel(gridView);
                case ActivityPanelType.CellTools:
                    return new PanelActivityToolsCellModel(gridView);

                // Search and Replace share one model class and differ only in EnableReplace. Both
                // modes therefore run through the same panel logic.
                case ActivityPanelType.Search:
                    return new PanelActivitySearchModel(gridView) { EnableReplace = false };
                case ActivityPanelType.Replace:
                    return new PanelActivitySearchModel(gridView) { EnableReplace = true };

                // Toolbox, DataCleaner, Summary and Graph each get their own model class, all
                // built from the same document view.
                case ActivityPanelType.Toolbox:
                    return new PanelActivityToolboxModel(gridView);
                case ActivityPanelType.DataCleaner:
                    return new PanelActivityDataCleanerModel(gridView);
                case ActivityPanelType.Summary:
                    return new PanelActivitySummaryModel(gridView);
                case ActivityPanelType.Graph:
                    return new PanelActivityGraphModel(gridView);

                // Any type not listed above falls through to a null result, so callers must handle
                // a missing panel.
                default:
                    break;
            }
            return null;
        }
    }
}
