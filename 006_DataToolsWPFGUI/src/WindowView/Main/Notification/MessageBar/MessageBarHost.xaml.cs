/*
 * Code-behind for the message bar host view. After loading its XAML it adds the view's own command
 * binding collection, created on first access, to the control's bindings; ViewModel returns the
 * DataContext as a MessageBarHostModel, or null.
 */
using DataTools.WPFGUI.WindowView.Main.Notification.MessageBarItems;

namespace DataTools.WPFGUI.WindowView.Main.Notification.MessageBar
{
    /// <summary>
    /// Interaction logic for MessageBarHost.xaml
    /// </summary>
    public partial class MessageBarHost
    {

        public MessageBarHost()
        {
            InitializeComponent();
            CommandBindings.AddRange(ViewCommandBindings);
        }

        public MessageBarHostModel ViewModel => DataContext as MessageBarHostModel;

        private System.Windows.Input.CommandBindingCollection _commandBindings;
        public System.Windows.Input.CommandBindingCollection ViewCommandBindings => _commandBindings ??= [];
    }
}
