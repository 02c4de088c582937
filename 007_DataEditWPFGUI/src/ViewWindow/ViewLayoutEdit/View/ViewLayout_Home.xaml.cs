/*
 * Code-behind for the guide view; it only loads its XAML.
 */
namespace DataEdit.WPFGUI.ViewWindow.ViewLayoutEdit.View
{
    using System.Windows.Controls;

    public partial class ViewLayout_Home : UserControl
    {
        #region Constructors

        public ViewLayout_Home()
        {
            InitializeComponent();
        }

        #endregion Constructors
    }
}
