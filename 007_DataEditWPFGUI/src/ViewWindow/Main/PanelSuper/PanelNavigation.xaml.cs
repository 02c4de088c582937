/*
 * Code-behind for the navigation panel: it binds routed commands to view-model commands, moves
 * focus to the search box on request, selects tree items on mouse down, stretches expander headers
 * and focuses the editor inside a popup once it opens. The command bindings are built once and
 * cached in a field. Each handler reads the view model from DataContext when it runs, so a later
 * DataContext change is picked up. Every command call goes through CommandMap.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using DataEdit.WPFGUI.Commands;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.Extensions;
using WelmeLio.Core.WPFGUI.Extensions.Interface;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSuper
{
    public partial class PanelNavigation : IFocusableElement
    {
        /// <summary>
        /// Stays null until ViewCommandBindings is first read, which happens in the constructor.
        /// </summary>
        private CommandBindingCollection _commandBindings;

        public PanelNavigation()
        {
            InitializeComponent();

            // Adding the cached set to the control's own CommandBindings lets these commands be
            // handled when they are routed through this panel.
            CommandBindings.AddRange(ViewCommandBindings);
        }

        /// <summary>
        /// Yields null whenever DataContext is not a PanelNavigationModel, including before it is
        /// set.
        /// </summary>
        public PanelNavigationModel ViewModel => DataContext as PanelNavigationModel;

        void IFocusableElement.UpdateFocus()
        {
            // Selecting first means any existing search text is replaced by the next keystroke
            // once focus lands.
            searchText.SelectAll();
            searchText.Focus();
        }

        /// <summary>
        /// Each binding forwards to CommandMap with the matching view-model command; with no view
        /// model the command passed is null. The boolean argument varies per command and is passed
        /// through unchanged.
        /// </summary>
        public CommandBindingCollection ViewCommandBindings =>
            _commandBindings ??= new CommandBindingCollection
            {
                new CommandBinding(DocumentCommands.DocumentOpen,          (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandDocumentOpen),          (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandDocumentOpen)),
                new CommandBinding(ApplicationExCommands.LocationClose,           (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandLocationClose, false),           (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandLocationClose, false)),
                new CommandBinding(ApplicationExCommands.LocationRefresh,         (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandLocationRefresh, false),         (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandLocationRefresh, false)),
                new CommandBinding(ApplicationExCommands.LocationReveal,          (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandLocationReveal, true),           (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandLocationReveal, true)),
                new CommandBinding(ApplicationExCommands.LocationCopyPath,         (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandLocationCopyPath, false),         (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandLocationCopyPath, false)),
                new CommandBinding(ApplicationExCommands.LocationCopyPathRelative, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandLocationCopyPathRelative, true),  (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandLocationCopyPathRelative, true)),
                new CommandBinding(ApplicationExCommands.LocationRename,           (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandLocationRename, true),            (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandLocationRename, true)),
                new CommandBinding(ApplicationExCommands.LocationDelete,           (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandLocationDelete, true),            (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandLocationDelete, true))
            };

        private void Expander_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is Expander expander)
            {
                expander.Focus();
            }
        }

        private void TreeItem_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Walks up the visual tree from the clicked element, so a click on any part of an
            // item's template selects the item that contains it.
            var treeViewItem = (sender as FrameworkElement)?.FindVisualParent<TreeViewItem>();
            if (treeViewItem != null)
            {
                treeViewItem.IsSelected = true;
            }
        }

        private void Expander_OnLoaded(object sender, RoutedEventArgs e)
        {
            var expander = sender as Expander;
            // The ContentPresenter found under the expander is treated as its header; stretching
            // it lets header content fill the full width.
            var header   = expander?.FindVisualChild<ContentPresenter>();
            if (header != null)
            {
                header.HorizontalAlignment = HorizontalAlignment.Stretch;
            }
        }

        private void PopupEdit_OnOpened(object sender, EventArgs e)
        {
            // The IsOpen check skips the work if the popup has already closed again.
            if (sender is Popup { IsOpen: true } popup)
            {
                // Deferred to Loaded priority so the popup's content has been built before
                // searching it for the TextBox.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, (Action)(() =>
                {
                    var textBox = popup.FindVisualChild<TextBox>();
                    if (textBox != null)
                    {
                        textBox.SelectAll();
                        textBox.Focus();
                        // Sets keyboard focus explicitly in addition to logical focus.
                        Keyboard.Focus(textBox);
                    }
                }));
            }
        }
    }
}
