/*
 * Code-behind for the document find popup. It moves keyboard focus between the search box and the
 * result list, and turns Escape and Return into the view model's close and show-document commands.
 * ViewModel is read from DataContext, so the key handler expects a Popup_DocumentFindModel to be
 * set there.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.Main.Control
{
    // Interaction logic for Popup_DocumentFind.xaml
    public partial class Popup_DocumentFind : Popup
    {
        public Popup_DocumentFind()
        {
            InitializeComponent();
        }

        public Popup_DocumentFindModel ViewModel => DataContext as Popup_DocumentFindModel;

        /// <summary>
        /// The work is queued at Loaded priority instead of running inside OnOpened. SelectAll lets
        /// new typing replace the previous text.
        /// </summary>
        protected override void OnOpened(EventArgs e)
        {
            // Set focus on input text
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, (Action)(() =>
            {
                searchText.SelectAll();
                searchText.Focus();
            }));
            base.OnOpened(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
        }
        
        /// <summary>
        /// Tab toggles focus between the box and the list, Down moves from the box into the list,
        /// and Up or PageUp on the first list item returns to the box. Keys not handled here reach
        /// the focused control.
        /// </summary>
        private void Popup_DocumentFind_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Allow keyboard strokes to pass down the chain
            bool source_searchText = (e.Source is TextBox);
            // Any TextBox or ListBox source counts, based only on the element type.
            bool source_list = (e.Source is ListBox);
            switch (e.Key)
            {
                case Key.Tab:
                    if (source_searchText)
                    {
                        FocusListBox();
                    }
                    else
                    {
                        searchText.Focus();
                    }
                    e.Handled = true;
                    break;
                case Key.Escape:
                    // Exit from pop-up
                    ViewModel.CommandClose.Execute(null);
                    e.Handled = true;
                    break;
                case Key.Return:
                    // Select current item
                    ViewModel.CommandShowDocument.Execute(null);
                    e.Handled = true;
                    break;
                case Key.Down:
                    if (source_searchText)
                    {
                        FocusListBox();
                        e.Handled = true;
                    }
                    break;
                case Key.PageUp:
                case Key.Up:
                    if (source_list && searchList.SelectedIndex == 0)
                    {
                        searchText.Focus();
                        e.Handled = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// With an empty list nothing changes and focus stays where it was.
        /// </summary>
        private void FocusListBox()
        {
            // Select first item
            if (searchList.Items.Count > 0)
            {
                searchList.SelectedIndex = 0;
                ((ListBoxItem)searchList.ItemContainerGenerator.ContainerFromItem(searchList.SelectedItem))?.Focus();
            }
        }
    }
}
