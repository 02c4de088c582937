/*
 * Code-behind for the job editor panel. It installs a lazily created set of routed command
 * bindings. Its list box handlers focus the list on right-click and pass selection changes to the
 * bound collection when that collection, used directly or behind a CollectionView, implements
 * IListCollectionSelect.
 */
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using WelmeLio.ApplicationCore.Boot;
using WelmeLio.Core.MVVM.Interface;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace DataStream.WPFGUI.WindowView.Main.Panels
{
    /// <summary>
    /// Interaction logic for EditorJob.xaml
    /// </summary>
    public partial class EditorJob : UserControl
    {
        private CommandBindingCollection _routedCommandBindings;

        public EditorJob()
        {
            InitializeComponent();

            // RoutedCommand
            this.CommandBindings.AddRange(RoutedCommandBindings);
        }

        /// <summary>
        /// Uses a direct cast, so a DataContext of another type throws here.
        /// </summary>
        public EditorJobModel ViewModel => (EditorJobModel)this.DataContext;

        private CommandBindingCollection RoutedCommandBindings
        {
            get
            {
                if (_routedCommandBindings is null)
                {
                    _routedCommandBindings = new CommandBindingCollection();
                }

                return _routedCommandBindings;
            }
        }

        /// <summary>
        /// A right press focuses the list box and marks the event handled, which stops it routing
        /// further.
        /// </summary>
        private void ListBox_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            ListBox listBox = sender as ListBox;

            if (listBox is not null)
            {
                listBox.Focus();
                e.Handled = true;
            }
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox listBox = sender as ListBox;

            IListCollectionSelect itemsSource = FindSource(listBox?.ItemsSource);

            if (itemsSource is not null)
            {
                itemsSource.UpdateVirtualisedViewItems(e.AddedItems, e.RemovedItems);

                // Covers the case of nothing added and more than one item removed, for example 0
                // added and 3 removed. Items not in SelectedItems are then updated as well, with
                // syncItems set to false.
                if ((e.AddedItems.Count == 0) & (e.RemovedItems.Count > 1))
                {
                    itemsSource.UpdateViewItemsNotIn(listBox.SelectedItems, syncItems: false);
                }
            }
        }

        /// <summary>
        /// A CollectionView is unwrapped to its source collection. Any other source yields null,
        /// and the selection handler then does nothing.
        /// </summary>
        private IListCollectionSelect FindSource(IEnumerable source)
        {
			switch (source)
			{
                case IListCollectionSelect collectionSelect:
                    return collectionSelect;

                case System.Windows.Data.CollectionView collectionView:
                    return collectionView.SourceCollection as IListCollectionSelect;

				default:
                    return null;
			}
        }
    }
}
