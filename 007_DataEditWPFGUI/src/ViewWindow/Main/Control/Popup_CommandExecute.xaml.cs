/*
 * A popup that pairs a search text box with a result list box. When it opens, it selects and
 * focuses the search text after layout. A preview key handler moves focus between the two controls
 * and sends Escape and Return to the close and execute commands of the view model found in
 * DataContext. Every CommandManager.RequerySuggested event asks that view model to refresh its
 * command bindings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace DataEdit.WPFGUI.ViewWindow.Main.Control
{
    /// <summary>
    /// Interaction logic for Popup_CommandExecute.xaml
    /// </summary>
    public partial class Popup_CommandExecute : Popup
    {
        public Popup_CommandExecute()
        {
            InitializeComponent();

            // Each time WPF suggests re-querying commands, the view model refreshes its bindings;
            // the handler skips this while no view model is set.
            CommandManager.RequerySuggested += CommandManager_RequerySuggested;
        }

        /// <summary>
        /// Null whenever DataContext is missing or is not a Popup_CommandExecuteModel.
        /// </summary>
        public Popup_CommandExecuteModel ViewModel
        {
            get
            {
                return this.DataContext as Popup_CommandExecuteModel;
            }
        }

        protected override void OnOpened(EventArgs e)
        {
            // Delay until after layout completes
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, (Action)(() =>
            {
                // Selecting all first means typing replaces the previous search instead of
                // appending to it.
                searchText.SelectAll();
                searchText.Focus();
            }));

            base.OnOpened(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
        }

        private void Popup_CommandExecute_OnPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            ///Check source of the PreviewKeyDown event.
            bool sourceIsTextBox = e.Source is TextBox;
            bool sourceIsListBox = e.Source is ListBox;
            // The handler runs in the preview phase, so these keys are seen before the text box or
            // list box reacts to them.
            switch (e.Key)
            {
                // Tab toggles focus: from the text box it goes to the list, and from any other
                // source it goes back to the text box. Marking it handled keeps default tab
                // navigation from leaving the popup.
                case Key.Tab:
                    if (sourceIsTextBox)
                    {
                        // Textbox -> Listbox.
                        FocusListBox();
                    }
                    else
                    {
                        // Listbox -> Textbox.
                        searchText.Focus();
                    }
                    e.Handled = true;
                    break;

                case Key.Escape:
                    this.ViewModel.CommandClose.Execute(null);
                    e.Handled = true;
                    break;

                case Key.Return:
                    this.ViewModel.CommandExecuteCommand.Execute(null);
                    e.Handled = true;
                    break;

                // Down is taken over only in the text box; inside the list it falls through to
                // normal list navigation.
                case Key.Down:
                    if (sourceIsTextBox)
                    {
                        // Move Focus from TextBox to ListBox when pressing down key on the textbox.
                        FocusListBox();
                        e.Handled = true;
                    }
                    break;

                // Up or PageUp on the first list item returns to the text box; on any other item
                // the list moves its selection as usual.
                case Key.Up:
                case Key.PageUp:
                    if (sourceIsListBox && searchList.SelectedIndex == 0)
                    {
                        // Move back focus to TextBox if the first item in the ListBox selected.
                        searchText.Focus();
                        e.Handled = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Does nothing on an empty list; otherwise it selects index 0 and focuses that item's
        /// container. If the container has not been generated yet, the selection still changes but
        /// focus stays where it was.
        /// </summary>
        private void FocusListBox()
        {
            if (searchList.Items.Count > 0)
            {
                searchList.SelectedIndex = 0;
                ((ListBoxItem)searchList.ItemContainerGenerator.ContainerFromItem(searchList.SelectedItem))?.Focus();
            }
        }

        private void CommandManager_RequerySuggested(object sender, System.EventArgs e)
        {
            this.ViewModel?.RefreshCommandBindings();
        }
    }
}
