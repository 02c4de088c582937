using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.Messages;

using DataEdit.WPFGUI.Commands;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect;

public partial class PanelActivityToolbox: UserControl
{
    #region View Constructor / Events

    #region Initialization

    /// <summary>Initializes a new instance of the <see cref="PanelActivityToolbox"/> class.</summary>
    public PanelActivityToolbox()
        : base()
    {
        // ##########
        // register external references
        // ##########
        InitializeComponent();
        CommandBindings      .AddRange(ViewCommandBindings);
        // This registration is removed again in View_Unloaded and restored in View_Loaded when the
        // control is loaded again without construction.
        ApplicationInstance.Current.Mediator.Register<MsgShowIndex>(this, MsgShowIndex_Handler);

        // ##########
        // register view events
        // ##########
        Unloaded            += View_Unloaded;
    }

    /// <summary>Handles the Loaded event of the View control.</summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
    private void View_Loaded(object sender, RoutedEventArgs e)
    {
        Loaded -= View_Loaded;
        Unloaded += View_Unloaded;
        ApplicationInstance.Current.Mediator.Register<MsgShowIndex>(this, MsgShowIndex_Handler);
    }

    /// <summary>Handles the Unloaded event of the View control.</summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
    private void View_Unloaded(object sender, RoutedEventArgs e)
    {
        // ##########
        // unregister view events
        // ##########
        Unloaded -= View_Unloaded;

        // ##########
        // unregister external references
        // ##########
        ApplicationInstance.Current.Mediator.UnRegister((object) this);
        Loaded += View_Loaded;
    }

    /// <summary>Gets the view model.</summary>
    public PanelActivityToolboxModel? ViewModel => DataContext as PanelActivityToolboxModel;

    /// <summary>Gets the view command bindings.</summary>
    public CommandBindingCollection ViewCommandBindings
    {
        get
        {
            // Built once and then reused. The lambdas read ViewModel each time they run, so a
            // DataContext set after construction is still used. A missing view model is passed on
            // as a null command.
            if (_commandBindings == null)

                _commandBindings = new CommandBindingCollection()
                {
                    // ##########
                    // view commands
                    // ##########
                    new CommandBinding(
                        PanelCommands.PanelUpdateSelected,
                        (sender, args) => CommandMap.Exceute   (sender, args, ViewModel?.CommandUpdateSelected),
                        (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandUpdateSelected)),
                };

            return _commandBindings;
        }
    }
    private CommandBindingCollection? _commandBindings = null;
    #endregion

    #region View Event Handlers

    private bool MsgShowIndex_Handler(object sender, MsgShowIndex message)
    {
        // Only ListBoxItem entries are searched, matched on a string Tag ignoring case. The first
        // match wins if several share a name, and no match leaves the selection unchanged.
        var listItem = listTools
            .Items
                .OfType<ListBoxItem>()
                .FirstOrDefault(item => string.Equals(item.Tag as string, message.Name, StringComparison.OrdinalIgnoreCase));
        if  (listItem != null)
        {
            listItem.IsSelected = true;
            // Scrolling is queued on the dispatcher instead of run at once, so it happens after
            // the selection change has been handled on the UI thread.
            _ = listTools.Dispatcher.BeginInvoke(() => listTools.ScrollIntoView(listItem), System.Windows.Threading.DispatcherPriority.Normal);
        }
        // Returns true whether or not a matching item was found.
        return true;
    }
    #endregion

    #endregion
}
