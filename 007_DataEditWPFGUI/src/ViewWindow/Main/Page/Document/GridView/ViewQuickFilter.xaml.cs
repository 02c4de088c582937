/*
 * Code-behind for the quick filter view. While loaded, it stays registered for area activation
 * messages and answers them by moving keyboard focus to the grid or into the activity panel. The
 * grid's colour scheme is taken from the application's visual service, offset by one hue step.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView.Constant;
using DataApp.Shared.WPFGUI.Services;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.Architecture.ZoneManager;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView
{
	/// <summary>
	/// Interaction logic for ViewQuickFilter.xaml
	/// </summary>
	public partial class ViewQuickFilter : UserControl
	{
		public ViewQuickFilter()
		{
			InitializeComponent();
			ZoneApplication.Current.Mediator.Register<MsgActivateArea>(this, ActivateGrid_Handler);
			Loaded += View_Loaded;
			Unloaded += View_Unloaded;

			if (ZoneApplication.Current.Services.Locate<IAppVisualService>() is DataEditAppVisualService appVisual)
				gridView.ColorScheme = appVisual.CreateColorSchema(ColorContants.CalcHueOffset(1));
		}

		private void View_Loaded(object sender, RoutedEventArgs e)
		{
			// Unregistering before registering again avoids a duplicate handler when the control
			// is reloaded after an unload removed it.
			ZoneApplication.Current.Mediator.UnRegister(this);
			ZoneApplication.Current.Mediator.Register<MsgActivateArea>(this, ActivateGrid_Handler);
			Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => {
				Helper.FocusHelper.FindAndFocusChild(activityPanel);
			}));
		}

		private void View_Unloaded(object sender, RoutedEventArgs e)
		{
			ZoneApplication.Current.Mediator.UnRegister(this);
		}

		public ViewQuickFilterModel ViewModel => DataContext as ViewQuickFilterModel;

		/// <summary>
		/// Returns true when the message is handled. Document-area activation is handled only if
		/// the sender is this view's page, while action-area activation is always handled. Focus
		/// changes are deferred to Loaded priority.
		/// </summary>
		private bool ActivateGrid_Handler( object sender, MsgActivateArea message )
		{
			if (message.Area == ActivationArea.DocumentArea)
			{
				if (sender == ViewModel?.DocumentPage)
				{
					Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => {
						gridView.Focus();
					}));

					return true;
				}
			}

			if (message.Area == ActivationArea.ActionArea)
			{
				Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => {
					Helper.FocusHelper.FindAndFocusChild(activityPanel);
				}));

				return true;
			}

			return false;
		}
	}
}
