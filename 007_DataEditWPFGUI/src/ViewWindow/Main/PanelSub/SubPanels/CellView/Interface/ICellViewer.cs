namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSub.SubPanels.CellView.Interface
{
    /// <summary>
    /// Interface to the cell viewer
    /// </summary>
    public interface ICellViewer
    {
        /// <summary>
        /// Retrieve a value indicating if the current cell is editable to the reader
        /// </summary>
        bool CanEdit { get; }

        /// <summary>
        /// The value of the current cell
        /// </summary>
        string CellValue { get; set; }
    }
}
