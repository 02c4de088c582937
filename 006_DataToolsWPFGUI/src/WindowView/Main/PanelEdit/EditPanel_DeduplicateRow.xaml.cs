/*
 * Code-behind for the deduplicate-row edit panel: it exposes its DataContext as the panel view
 * model in two typings and takes focus when clicked.
 */
using DataTools.WPFGUI.WindowView.Main.Interface;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties.Interfaces;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EditPanel = DataTools.WPFGUI.WindowView.Main.PanelEdit.EditPanel_DeduplicateRow;

namespace DataTools.WPFGUI.WindowView.Main.PanelEdit
{
    /// <summary>
    /// Interaction logic for EditPanel_DeduplicateRow.xaml
    /// </summary>
    public partial class EditPanel_DeduplicateRow : UserControl, IViewModelContainer
    {
        public EditPanel_DeduplicateRow()
        {
            InitializeComponent();
        }

        public EditPanel_DeduplicateRowModel? ViewModel
        {
            get
            {
                // A direct cast: a null DataContext gives null, but a DataContext of any other
                // type throws InvalidCastException.
                return (EditPanel_DeduplicateRowModel)this.DataContext;
            }
        }

        public WelmeLio.Core.MVVM.EntityRelationship.Implimentation.BaseViewModel? LocalViewModel
        {
            get
            {
                // Uses 'as', so a DataContext that is not a BaseComponentViewModel yields null
                // rather than throwing.
                return this.DataContext as BaseComponentViewModel;
            }
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // Focus is requested before the base handler runs, so a press anywhere in the panel
            // moves focus into it.
            Focus();

            base.OnMouseDown(e);
        }
    }
}
