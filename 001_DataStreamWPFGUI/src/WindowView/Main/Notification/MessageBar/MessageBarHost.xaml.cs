/*
 * Code-behind for the message bar host view. It exposes the DataContext as a typed view model and
 * adds a lazily created set of command bindings to the control's own CommandBindings.
 */
using WelmeLio.Core.MVVM.Helper;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;

namespace DataStream.WPFGUI.WindowView.Main.Notification.MessageBar
{
    /// <summary>
    /// Interaction logic for MessageBarHost.xaml
    /// </summary>
    public partial class MessageBarHost : UserControl
    {
		#region Fields
		/// <summary>
		/// This stays null until ViewCommandBindings is first read. The constructor's AddRange is
		/// that first read, so the collection is empty when it is added.
		/// </summary>
		private CommandBindingCollection _commandBindings;

        #endregion

        #region Constructors
        public MessageBarHost()
        {
            InitializeComponent();

            this.CommandBindings.AddRange(ViewCommandBindings);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Because this uses an as-cast, it returns null when DataContext is unset or holds another
        /// type.
        /// </summary>
        public MessageBarHostModel ViewModel => DataContext as MessageBarHostModel;

		public CommandBindingCollection ViewCommandBindings
		{
			get
			{
				if (_commandBindings is null)
				{
					_commandBindings = new CommandBindingCollection();
				}

				return _commandBindings;
			}
		}

        #endregion
    }
}
