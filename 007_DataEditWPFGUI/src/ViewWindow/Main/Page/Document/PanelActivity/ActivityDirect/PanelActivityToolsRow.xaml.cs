/*
 * Keeps this tools row subscribed to MsgShowIndex messages while it is in the visual tree, and on
 * each message selects and scrolls to the list item whose Tag matches the message name. The
 * constructor registers with the application mediator. Unloading unregisters and arms a one-shot
 * Loaded handler that registers again, so the subscription follows the control as it leaves and
 * re-enters the tree.
 */
using System;
using System.Linq;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.WPFGUI.Messages;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityDirect;

/// <summary>Interaction logic for PanelActivityToolsRow.xaml</summary>
public partial class PanelActivityToolsRow : UserControl
{
    /// <summary>Initializes a new instance of the <see cref="PanelActivityToolsRow" /> class.</summary>
    public PanelActivityToolsRow()
    {
        InitializeComponent();

        ZoneApplication.Current.Mediator.Register<MsgShowIndex>(this, MsgShowIndex_Handler);

        Unloaded += View_Unloaded;
    }

    private void View_Unloaded(object sender, RoutedEventArgs e)
    {
        ZoneApplication.Current.Mediator.UnRegister(this);

        Unloaded -= View_Unloaded;
        // Loaded is hooked only after an unload, because the first load is already covered by the
        // constructor's registration.
        Loaded += View_Loaded;
    }

    private void View_Loaded(object sender, RoutedEventArgs e)
    {
        Loaded -= View_Loaded;

        ZoneApplication.Current.Mediator.Register<MsgShowIndex>(this, MsgShowIndex_Handler);

        Unloaded += View_Unloaded;
    }

    /// <summary>Defines the ViewModel property</summary>
    public PanelActivityToolsRowModel ViewModel => DataContext as PanelActivityToolsRowModel;


    private bool MsgShowIndex_Handler(object sender, MsgShowIndex message)
    {
        // Only ListBoxItem entries can match, and their Tag is compared to the name ignoring case.
        // A Tag that is not a string gives null and never equals a non-null name.
        var listItem = listTools.Items
                .OfType<ListBoxItem>()
                .FirstOrDefault(item => string.Equals(item.Tag as string, message.Name, StringComparison.OrdinalIgnoreCase));
            
        if (listItem != null)
        {
            listItem.IsSelected = true;
            // The scroll is queued on the list's dispatcher instead of running inside this
            // handler, so it happens after the selection change has been applied.
            listTools.Dispatcher.BeginInvoke(
                new Action(() => { listTools.ScrollIntoView(listItem); }),
                DispatcherPriority.Normal);
        }

        // Returns true whether or not a matching item was found.
        return true;
    }
}
