/*
 * Code-behind of the appearance options page: loads its XAML and exposes its model.
 */
using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewWindow.Options.Pages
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

        public OptionPageAppearanceModel ViewModel
        {
            // A DataContext of another type makes this cast throw; a null DataContext gives null.
            get { return (OptionPageAppearanceModel)DataContext; }
        }
    }
}
