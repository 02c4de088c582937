/*
 * Code-behind for the column rule editor view; it only loads its XAML.
 */
namespace DataEdit.WPFGUI.ViewWindow.ViewLayoutEdit.View
{
    using System.Windows.Controls;

    public partial class ViewLayout_Edit : UserControl
    {
        #region Constructors

        public ViewLayout_Edit()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Casts DataContext, so it throws if a different model is bound and returns null if none
        /// is.
        /// </summary>
        public ViewLayout_EditModel ViewModel
        {
            get { return (ViewLayout_EditModel)DataContext; }
        }

        #endregion Properties
    }
}
