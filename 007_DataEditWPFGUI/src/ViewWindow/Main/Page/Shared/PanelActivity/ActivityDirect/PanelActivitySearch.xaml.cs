/*
 * Code-behind for the search panel. It binds the PanelUpdateSelected command to the view model's
 * CommandUpdateSelected. On each MsgShowIndex message it selects and scrolls to the tool list item
 * whose Tag matches the message name. The mediator registration is removed on Unloaded and
 * restored on the next Loaded, with the two handlers swapping each other so only one is attached
 * at a time.
 */
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.Messages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect
{
    /// <summary>
    /// Interaction logic for PanelActivitySearch.xaml
    /// </summary>
    public partial class PanelActivitySearch : UserControl
	{
		#region Member Data

		private CommandBindingCollection _commandBindings;

        #endregion
        #region Constructor

        public PanelActivitySearch()
		{
			InitializeComponent();

			// The collection is created on first access by ViewCommandBindings and copied into the
			// control's bindings.
			CommandBindings.AddRange(ViewCommandBindings);

            ApplicationInstance.Current.Mediator.Register<MsgShowIndex>(this, MsgShowIndex_Handler);
            Unloaded += View_Unloaded;
		}
		
		/// <summary>
		/// Unregistering from the mediator on unload, then waiting for Loaded, lets the same
		/// control be reloaded and receive messages again.
		/// </summary>
		private void View_Unloaded(object sender, RoutedEventArgs e)
		{
			Unloaded -= View_Unloaded;
			ApplicationInstance.Current.Mediator.UnRegister(this);
			Loaded += View_Loaded;
		}

		private void View_Loaded(object sender, RoutedEventArgs e)
		{
			Loaded -= View_Loaded;
			ApplicationInstance.Current.Mediator.Register<MsgShowIndex>(this, MsgShowIndex_Handler);
			Unloaded += View_Unloaded;
		}

		#endregion

		public PanelActivitySearchModel ViewModel { get { return DataContext as PanelActivitySearchModel; } }
        /// <summary>
        /// Execute and CanExecute look up ViewModel at call time, so they follow the current
        /// DataContext and do nothing useful while it is not a PanelActivitySearchModel.
        /// </summary>
        public CommandBindingCollection ViewCommandBindings { get { return _commandBindings ?? (_commandBindings = new CommandBindingCollection
        {
            new CommandBinding(DataEdit.WPFGUI.Commands.PanelCommands.PanelUpdateSelected,
			(sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandUpdateSelected),
			(sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandUpdateSelected))
        });
        } }

		/// <summary>
		/// Matches Tag against the message name case-insensitively. When nothing matches, the
		/// selection is left alone; true is returned either way.
		/// </summary>
		private bool MsgShowIndex_Handler(object sender, MsgShowIndex message)
		{
			var listItem = listTools.Items.OfType<ListBoxItem>().FirstOrDefault(
				item => string.Equals(item.Tag as string, message.Name, StringComparison.OrdinalIgnoreCase));
			if (listItem != null)
			{
				listItem.IsSelected = true;

				// Scrolling is queued on the list's dispatcher rather than run inline with the
				// selection change.
				listTools.Dispatcher.BeginInvoke(new Action(() =>
					listTools.ScrollIntoView(listItem)), System.Windows.Threading.DispatcherPriority.Normal);
			}

			return true;
		}
	}
}
