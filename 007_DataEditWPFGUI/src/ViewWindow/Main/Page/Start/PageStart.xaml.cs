/*
 * Shows the icon of the hosting window in the start page image once the control is placed in a
 * window, and exposes its data context as a typed view model.
 */
using System.Windows;
using System.Windows.Controls;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.WPFGUI.Extensions;


namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Start
{
    /// <summary>
    /// Interaction logic for PageStart.xaml
    /// </summary>
    public partial class PageStart : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PageStart()
        {
            InitializeComponent();
        }

        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            Window mainWindow = this.FindVisualParent<Window>();

            // The check skips the icon copy when no window is found above the control.
            if (mainWindow != null)
            {
                this.imgAppIcon.Source = mainWindow.Icon;
            }
                
            base.OnVisualParentChanged(oldParent);
        }

        /// <summary>
        /// Return the view model
        /// </summary>
        public PageStartModel ViewModel
        {
            // The 'as' cast yields null, rather than throwing, when the data context is unset or
            // of another type.
            get { return this.DataContext as PageStartModel; }
        }
    }
}
