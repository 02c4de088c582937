/*
 * Code-behind for the appearance options page: it loads the page markup and returns its data
 * context cast to the page model.
 */
using System.Windows.Controls;

namespace DataStream.WPFGUI.WindowView.Options.Pages
{
    /// <summary>
    /// Interaction logic for OptionPageAppearance.xaml
    /// </summary>
    public partial class OptionPageAppearance : UserControl
    {
        public OptionPageAppearance()
        {
            InitializeComponent();
        }


        public OptionPageAppearanceModel ViewModel => (OptionPageAppearanceModel)DataContext;

    }
}
