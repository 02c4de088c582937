using DataApp.Shared.WPFGUI.Model;
using DataStream.Engine.Job;
using DataStream.WPFGUI.WindowView.Main.Interface;
using DataStream.WPFGUI.WindowView.Preview.PreviewStore;
using WelmeLio.Core.TextTable.Storage.DataStore.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataStream.WPFGUI.WindowView.Preview.Interface
{
    /// <summary>
    /// The preview side panel that lists the rules that changed the selected target cell.
    /// </summary>
    public interface ISidePanelCellChanges : ISidePanel
    {
        JobRules JobRules { get; set; }

        OpenCleanerHandle[] CleanerHandles { get; set; }

        /// <summary>
        /// Lists the rules that changed the cell; returns false when nothing can be listed.
        /// </summary>
        bool SetCell(PreviewTable previewTable, IDataColumn column, IDataRow row);

        void ClearCell();

        void UpdateMessage(string cellMessage);
    }
}
