/*
 * Code-behind for the new-version message bar control: after InitializeComponent it adds its own
 * lazily created command bindings to CommandBindings. It also exposes its DataContext as
 * MessageBarItem_NewVersionModel, or null when the context is unset or of another type.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewWindow.Main.Notification.MessageBarItems
{
	/// <summary>
	/// Interaction logic for MessageBarItem_NewVersion.xaml
	/// </summary>
	public partial class MessageBarItem_NewVersion : UserControl
	{
		#region constructors / descontructors

		public MessageBarItem_NewVersion()
		{
			this.InitializeComponent();
			// add command bindings
			this.CommandBindings.AddRange(this.ViewCommandBindings);
		}

		#endregion constructors / descontructors


		#region pervasive singleton properties


		public MessageBarItem_NewVersionModel ViewModel
		{
			get { return this.DataContext as MessageBarItem_NewVersionModel; }
		}

		private CommandBindingCollection _commandBindings = null;
		public CommandBindingCollection ViewCommandBindings
		{ 
			get
			{
				// Created on first read and reused after that, so the constructor and any later
				// callers share one collection.
				if (_commandBindings == null)
				{
					_commandBindings = new CommandBindingCollection();
				}
				return _commandBindings;
			}
		}

		#endregion pervasive singleton properties
	}
}
