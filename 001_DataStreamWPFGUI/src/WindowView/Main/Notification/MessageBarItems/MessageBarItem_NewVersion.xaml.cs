/*
 * Code-behind for the new-version bar item. It merges its own command bindings into the control's
 * CommandBindings once the XAML is loaded.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace DataStream.WPFGUI.WindowView.Main.Notification.MessageBarItems
{
    public partial class MessageBarItem_NewVersion : UserControl
    {
        private CommandBindingCollection _commandBindings = null;

        public MessageBarItem_NewVersion()
        {
            InitializeComponent();

            // The bindings are added after InitializeComponent. The collection is created empty,
            // so nothing is bound unless it is filled first.
            CommandBindings.AddRange(ViewCommandBindings);
        }

        /// <summary>
        /// Null whenever the DataContext is not a new-version item model.
        /// </summary>
        public MessageBarItem_NewVersionModel ViewModel => DataContext as MessageBarItem_NewVersionModel;

        /// <summary>
        /// Created empty on first access and then reused, so the constructor and any other caller
        /// see the same collection.
        /// </summary>
        public CommandBindingCollection ViewCommandBindings { 
            get {
                if (_commandBindings == null)
                {
                    _commandBindings = new CommandBindingCollection();

                }
                return _commandBindings;
            } 
        }
    }
}
