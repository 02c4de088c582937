/*
 * Code-behind for the network options page: it loads the XAML and exposes the DataContext cast to
 * OptionPageNetworkModel, so binding any other object makes ViewModel throw.
 */
using System.Windows;
using System.Windows.Controls;
using DataStream.WPFGUI.WindowView.Options.Pages;

namespace DataStream.WPFGUI.WindowView.Options.Pages
{
    /// <summary>
    /// Interaction logic for OptionPageNetwork.xaml
    /// </summary>
    public partial class OptionPageNetwork : UserControl
    {
        public OptionPageNetwork()
        {
            InitializeComponent();
        }

        public OptionPageNetworkModel ViewModel
        {
            get
            {
                return (OptionPageNetworkModel)DataContext;
            }
        }
    }
}
