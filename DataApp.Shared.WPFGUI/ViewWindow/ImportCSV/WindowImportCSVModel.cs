using DataApp.Shared.WPFGUI.ViewWindow.ImportCSV.Params;
using DataApp.Shared.WPFGUI.ViewWindow.ImportText;

namespace DataApp.Shared.WPFGUI.ViewWindow.ImportCSV
{
    /// <summary>
    /// Imports a CSV file (or the clipboard) into given columns: the text import's reading and
    /// column mapping, without a join. "Import" writes the mappings into the parameters.
    /// </summary>
    public class WindowImportCSVModel : WindowImportTextModel
    {
        public new ImportCSVParams Parameters
        {
            get => (ImportCSVParams)base.Parameters;
            set => base.Parameters = value;
        }
    }
}
