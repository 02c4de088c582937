/*
 * Code-behind for the cell panel view. The constructor builds the XAML content and adds the lazily
 * created ViewCommandBindings collection to the control's own command bindings. ViewModel reads
 * the DataContext as PanelCellViewModel.
 */
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSub
{
    public partial class PanelCellView
    {
        public PanelCellView()
        {
            InitializeComponent();
            this.CommandBindings.AddRange(ViewCommandBindings);
        }

        public PanelCellViewModel ViewModel
        {
            get 
            { 
                return this.DataContext as PanelCellViewModel; 
            }
        }
        private CommandBindingCollection _commandBindings = null;
        public CommandBindingCollection ViewCommandBindings 
        {
            get 
            {
                if (_commandBindings == null)
                {
                    _commandBindings = new CommandBindingCollection();
                };
                return _commandBindings;
            }
        }
    }
}
