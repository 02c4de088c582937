using System.Text.RegularExpressions;
using DataEdit.WPFGUI.ViewWindow.Main.PanelSub.SubPanels.CellView.Interface;
using WelmeLio.Core.Common;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSub.SubPanels.CellView
{
    /// <summary>
    /// Shows the selected cells' text for editing; each edit is handed to the cell panel, which
    /// commits it. The search of the activity panel is highlighted.
    /// </summary>
    public class CellViewTextModel : NotificationObject, ICellViewer
    {
        private readonly PanelCellViewModel _owner;
        private string _cellValue = string.Empty;
        private Regex _highlight;

        public CellViewTextModel(PanelCellViewModel owner)
        {
            _owner = owner;
        }

        public bool CanEdit => true;

        /// <summary>
        /// The text shown; an edit of it is handed to the cell panel.
        /// </summary>
        public string CellValue
        {
            get => _cellValue;
            set
            {
                if (SetAndNotify(ref _cellValue, value ?? string.Empty))
                {
                    _owner.UpdateCurrentValue(_cellValue);
                }
            }
        }

        /// <summary>The expression of the search highlighted, or null.</summary>
        public Regex Highlight
        {
            get => _highlight;
            private set => SetAndNotify(ref _highlight, value);
        }

        public void UpdateHighlight(Regex matchExpression)
        {
            Highlight = matchExpression;
        }
    }
}
