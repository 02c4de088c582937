/*
 * Code-behind for the split-row edit panel. It exposes its DataContext both as the typed
 * EditPanel_SplitRowModel and as a BaseViewModel, and takes keyboard focus on mouse down so that
 * key bindings respond.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties.Interfaces;

namespace DataTools.WPFGUI.WindowView.Main.PanelEdit
{
    /// <summary>
    /// Interaction logic for EditPanel_SplitRow.xaml
    /// </summary>
    public partial class EditPanel_SplitRow : UserControl, IViewModelContainer
    {
        #region Public Constructor

        public EditPanel_SplitRow()
        {
            InitializeComponent();
        }

        #endregion

        #region Fields
        /// <summary>
        /// Hard cast: this throws InvalidCastException when DataContext holds another type, and
        /// returns null when DataContext is null.
        /// </summary>
        public EditPanel_SplitRowModel ViewModel { get => (EditPanel_SplitRowModel)DataContext; }
        /// <summary>
        /// Uses as, so a DataContext that is not a BaseComponentViewModel yields null instead of
        /// throwing.
        /// </summary>
        public BaseViewModel LocalViewModel { get => DataContext as BaseComponentViewModel; }
        #endregion

        #region Event Handler
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // Focus the control, so that key binding will work
            Focus();
            // Continue base behavour
            base.OnMouseDown(e);
        }
        #endregion
    }
}
