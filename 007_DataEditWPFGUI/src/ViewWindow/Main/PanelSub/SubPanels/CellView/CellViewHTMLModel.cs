using DataEdit.WPFGUI.ViewWindow.Main.PanelSub.SubPanels.CellView.Interface;
using WelmeLio.Core.Common;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSub.SubPanels.CellView
{
    /// <summary>
    /// Shows the selected cell's text as HTML; it is not edited here.
    /// </summary>
    public class CellViewHTMLModel : NotificationObject, ICellViewer
    {
        private readonly PanelCellViewModel _owner;
        private string _cellValue = string.Empty;

        public CellViewHTMLModel(PanelCellViewModel owner)
        {
            _owner = owner;
        }

        public bool CanEdit => false;

        public string CellValue
        {
            get => _cellValue;
            set => SetAndNotify(ref _cellValue, value ?? string.Empty);
        }
    }
}
