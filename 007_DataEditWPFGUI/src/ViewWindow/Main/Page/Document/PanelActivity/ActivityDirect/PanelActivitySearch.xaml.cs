/*
 * Lets another part of the application pick an entry in this panel's tool list by name: the panel
 * selects the matching item and scrolls it into view. The mediator subscription is made in the
 * constructor and dropped on Unloaded. It is made again on the next Loaded, so the control can be
 * unloaded and reloaded and still hold one subscription at a time. A routed command binding
 * forwards PanelUpdateSelected to the view model's command.
 */
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.Messages;

using System;

using DataEdit.WPFGUI.Commands;

using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityDirect
{
    public partial class PanelActivitySearch
        : UserControl
    {
        /// <summary>
        /// Created on first access to ViewCommandBindings and reused after that.
        /// </summary>
        private CommandBindingCollection _commandBindings;
        public PanelActivitySearch()
            : base()
        {
            this.InitializeComponent();
            // The view model is looked up through DataContext each time the command runs, so a
            // DataContext set after construction is still used.
            this.CommandBindings.AddRange(this.ViewCommandBindings);
            ((ZoneBase)ZoneApplication.Current).Mediator.Register<MsgShowIndex>(this, this.MsgShowIndex_Handler);
            this.Unloaded += this.View_Unloaded;
        }
        /// <summary>
        /// Unloaded and Loaded take turns: each handler detaches itself and attaches the other, so
        /// only one of the two is wired at any moment.
        /// </summary>
        private void View_Unloaded(object sender, RoutedEventArgs e)
        {
            ((ZoneBase)ZoneApplication.Current).Mediator.UnRegister(this);
            this.Unloaded -= this.View_Unloaded;
            this.Loaded += this.View_Loaded;
        }
        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= this.View_Loaded;
            ((ZoneBase)ZoneApplication.Current).Mediator.Register<MsgShowIndex>(this, this.MsgShowIndex_Handler);
            this.Unloaded += this.View_Unloaded;
        }
        /// <summary>
        /// This is null when DataContext is unset or is another type; the command lambdas then pass
        /// a null command.
        /// </summary>
        public PanelActivitySearchModel ViewModel => this.DataContext as PanelActivitySearchModel;
        /// <summary>
        /// CommandBindings for the view
        /// </summary>
        public CommandBindingCollection ViewCommandBindings
        {
            get
            {
                return this._commandBindings ??= new CommandBindingCollection()
                {
                    // Update Selected Column Collection
                    new CommandBinding(PanelCommands.PanelUpdateSelected,
                        (sender, args) => CommandMap.Exceute(sender, args, this.ViewModel?.CommandUpdateSelected),
                        (sender, args) => CommandMap.CanExceute(sender, args, this.ViewModel?.CommandUpdateSelected)),
                };
            }
        }
        /// <summary>
        /// Only ListBoxItem entries are searched, and their Tag is compared with message.Name by
        /// case-insensitive ordinal comparison. The handler returns true whether or not an item was
        /// found.
        /// </summary>
        private bool MsgShowIndex_Handler(object sender, MsgShowIndex message)
        {
            ListBoxItem? listItem = this.listTools.Items.OfType<ListBoxItem>().FirstOrDefault(item =>
                    string.Equals(item.Tag as string, message.Name, StringComparison.OrdinalIgnoreCase));
            if (listItem is not null)
            {
                listItem.IsSelected = true;

                // The scroll is queued on the dispatcher, so it runs after this handler returns
                // instead of inside it.
                this.listTools.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.listTools.ScrollIntoView(listItem);
                }), DispatcherPriority.Normal);
            }
            return true;
        }
    }
}
