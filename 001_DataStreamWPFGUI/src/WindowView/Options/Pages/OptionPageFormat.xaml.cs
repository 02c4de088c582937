/*
 * Code-behind for the format options page: it loads the XAML and exposes the DataContext cast to
 * OptionPageFormatModel, so binding any other object makes ViewModel throw.
 */
using System.Windows;
using System.Windows.Controls;
using DataStream.WPFGUI.WindowView.Options.Pages;

namespace DataStream.WPFGUI.WindowView.Options.Pages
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
            get
            {
                return (OptionPageFormatModel)DataContext;
            }
        }
    }
}
