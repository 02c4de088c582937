/*
 * Code-behind for the format options page: it builds the XAML control and exposes its DataContext
 * cast to OptionPageFormatModel.
 */
using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewWindow.Options.Pages
{
    /// <summary>
    /// Interaction logic for OptionPageFormat.xaml
    /// </summary>
    public partial class OptionPageFormat : UserControl
    {
        public OptionPageFormat()
        {
            InitializeComponent();
        }

        public OptionPageFormatModel ViewModel
        {
            get { return (OptionPageFormatModel)DataContext; }
        }
    }
}
