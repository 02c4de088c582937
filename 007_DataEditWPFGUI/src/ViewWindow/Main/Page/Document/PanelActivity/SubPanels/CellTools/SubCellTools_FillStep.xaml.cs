/*
 * Code-behind for the fill step sub-panel; it loads the XAML-defined layout and exposes the
 * DataContext as SubCellTools_FillStepModel.
 */
using DataApp.Shared.WPFGUI.Presentation.Converter;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.SubPanels.CellTools.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.SubPanels.CellTools.Types;
using WelmeLio.Core.WPFGUI.Presentation.Converter;
using System.Windows.Controls;
using TemplatePart.BasicSelector.BasicData;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.SubPanels.CellTools
{
    public partial class SubCellTools_FillStep : UserControl
    {
        public SubCellTools_FillStep()
        {
            // Loads the XAML content; the named elements exist only after this call.
            InitializeComponent();
        }

        public SubCellTools_FillStepModel ViewModel
        {
            // Null when the DataContext is unset or is of another type.
            get
            {
                return DataContext as SubCellTools_FillStepModel;
            }
        }
    }
}
