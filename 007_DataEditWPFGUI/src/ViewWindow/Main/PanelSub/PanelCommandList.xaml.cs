/*
 * Code-behind for the command list panel. Each time WPF raises CommandManager.RequerySuggested, it
 * asks the view model in DataContext, if there is one, to re-check whether each listed command can
 * run.
 */
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSub
{
    // PanelCommandList.xaml
    public partial class PanelCommandList
    {
        #region Constructor
        public PanelCommandList()
        {
            InitializeComponent();
            CommandManager.RequerySuggested += CommandManager_RequerySuggested;
        }
        #endregion
        #region Public members

        public PanelCommandListModel ViewModel
        {
            get
            {
                return this.DataContext as PanelCommandListModel;
            }
        }

        #endregion
        #region Private members

        private void CommandManager_RequerySuggested(object sender, System.EventArgs e)
        {
            this.ViewModel?.RefreshCommandBindings();
        }
        #endregion
    }
}
