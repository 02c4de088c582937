using DataApp.Shared.WPFGUI.ViewWindow.ImportText.Params;

namespace DataApp.Shared.WPFGUI.ViewWindow.ImportCSV.Params
{
    /// <summary>
    /// What a CSV import brings into a list of columns: the caller gives the target columns and the
    /// format, the import window fills in the source and the column mappings (no join).
    /// </summary>
    public class ImportCSVParams : ImportTextParams
    {
    }
}
