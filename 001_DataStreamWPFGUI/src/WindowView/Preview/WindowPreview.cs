/*
 * Code-behind for the preview window, wiring window events and routed commands to its
 * WindowPreviewModel data context. Setting the data context restores the window's saved position
 * from the model's settings under a Position path. Closing asks the model to confirm, then writes
 * the position back, clears the command bindings and removes every handler added in the
 * constructor. The ShowSidePanel routed command passes execution and availability to the model's
 * CommandShowSidePanel, and the standard Close command closes the window through the same
 * confirmation.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.ComponentModel;
using WelmeLio.Core.MVVM.Helper;
using IconHelper = WelmeLio.ApplicationCore.WPF.SettingsSpecialised.WindowHelper;
using WelmeLio.Core.WPFGUI.Theme.WindowStyle;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.ApplicationCore.WPF.Banner.Helper;
using WelmeLio.ApplicationCore.WPF.Banner.Interfaces;
using WelmeLio.ApplicationCore.WPF.SettingsSpecialised;

namespace DataStream.WPFGUI.WindowView.Preview
{
	/// <summary>
	/// Interaction logic for WindowPreview.xaml
	/// </summary>
    public partial class WindowPreview : ThemeWindow, IBannerWindow
    {
        #region Fields

        private CommandBindingCollection _routedCommandBindings = null;

        #endregion

        #region Constructor

        public WindowPreview()
        {
            InitializeComponent();

            this.Loaded += WindowPreview_Loaded;
            this.Closing += Window_Closing;
            this.Closed += Window_Closed;
            this.DataContextChanged += Window_DataContextChanged;

            // The binding collection is built once by the lazy property below and added to the
            // window's own CommandBindings.
            this.CommandBindings.AddRange(RoutedCommandBindings);
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            // The icon is copied from the owner only when an owner is set, and the minimize and
            // maximize boxes are hidden before the base call runs.
            if (Owner != null)
                Icon = Owner.Icon;

            IconHelper.HideMinimizeAndMaximizeBoxes(this);

            base.OnSourceInitialized(e);
        }

        #endregion


        #region Properties

        /// <summary>
        /// A null DataContext gives null here, and each handler below checks for that before using
        /// the model.
        /// </summary>
        public WindowPreviewModel ViewModel
        {
            get { return (WindowPreviewModel)DataContext; }
        }

        #endregion


        #region Commands

        private CommandBindingCollection RoutedCommandBindings
        {
            get
            {
                if (_routedCommandBindings is null)
                {
                    _routedCommandBindings = new CommandBindingCollection()
                    {
						#region Custom Commands

						new CommandBinding(Commands.ApplicationExCommands.ShowSidePanel, ActionShowSidePanel, CanShowSidePanel),

                        #endregion


						#region Standard Commands

						new CommandBinding(ApplicationCommands.Close, ActionExit),

						#endregion

					};
				}

                return _routedCommandBindings;
            }
        }


		#region Custom Commands


		private void ActionShowSidePanel(object sender, ExecutedRoutedEventArgs e)
		{
			if (ViewModel is null)
				return;

            ViewModel.CommandShowSidePanel.Execute(e.Parameter);
		}

		/// <summary>
		/// With no view model, CanExecute keeps its default of false, so the side-panel command
		/// stays disabled.
		/// </summary>
		private void CanShowSidePanel(object sender, CanExecuteRoutedEventArgs e)
		{
			if (ViewModel is null)
				return;

			e.CanExecute = ViewModel.CommandShowSidePanel.CanExecute(e.Parameter);
		}



		#endregion


		#region Standard Commands


		private void ActionExit(object sender, ExecutedRoutedEventArgs e)
		{
			Close();
		}

		#endregion

		#endregion


		private void WindowPreview_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (ViewModel is null)
                return;

            // When ConfirmClose returns false the close is cancelled, so Closed and the position
            // save below do not run.
            e.Cancel = !ViewModel.ConfirmClose();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            if (ViewModel != null)
            {
                // The position is saved only while a view model is present; the bindings are
                // cleared and the handlers removed in every case.
                WindowPosition position = new WindowPosition(ViewModel.ViewSettings.AddPath("Position"));
                position.WindowToSettings(this);
            }

            CommandBindings.Clear();

			Loaded -= WindowPreview_Loaded;
			Closing -= Window_Closing;
			Closed -= Window_Closed;
			DataContextChanged -= Window_DataContextChanged;
		}

        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
			if (ViewModel is null)
				return;

			// Every data context change restores the placement saved under Position in the new
			// model's settings.
			WindowPosition position = new WindowPosition(ViewModel.ViewSettings.AddPath("Position"));
			position.SettingsToWindow(this);
		}
    }
}
