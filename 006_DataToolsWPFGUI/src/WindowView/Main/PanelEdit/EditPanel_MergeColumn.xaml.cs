/*
 * Code-behind for the merge-column panel. It exposes its DataContext both as the panel's view
 * model and as a base view model for the container interface, and it takes keyboard focus on mouse
 * down.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties;
using WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties.Interfaces;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;

namespace DataTools.WPFGUI.WindowView.Main.PanelEdit
{
    /// <summary>
    /// Interaction logic for EditPanel_MergeColumn.xaml
    /// </summary>
    public partial class EditPanel_MergeColumn : System.Windows.Controls.UserControl, IViewModelContainer
    {
        public EditPanel_MergeColumn()
        {
            InitializeComponent();

        }

        public EditPanel_MergeColumnModel ViewModel
        {
            // This cast throws if DataContext holds any other type.
            get { return (EditPanel_MergeColumnModel)DataContext; }
        }

        public BaseViewModel LocalViewModel
        {
            // Returns null when DataContext is not a BaseComponentViewModel.
            get { return this.DataContext as BaseComponentViewModel; }
        }


        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // Focus is requested before the base mouse handling runs.
            var result = Focus();
            base.OnMouseDown(e);

        }
    }
}
