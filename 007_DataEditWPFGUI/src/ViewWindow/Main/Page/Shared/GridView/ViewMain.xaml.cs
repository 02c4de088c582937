/*
 * Code-behind for the main grid view. It sets the grid's color scheme from the app's visual
 * service, focuses the grid after loading, and answers MsgActivateArea messages from the resolved
 * context's mediator. Grid activation is taken only when the sender is this view model's
 * DocumentPage; activity-panel activation is taken from any sender.
 */
using DataApp.Shared.WPFGUI.Services;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView.Constant;
using DataEdit.WPFGUI.Messages;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.WPFGUI.EntityRelationship.Helper;
using WelmeLio.Core.WPFGUI.Extensions;
using System.Windows;
using System.Windows.Threading;
using DataEdit.WPFGUI.Helper;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView
{
	/// <summary>
	/// Interaction logic for ViewMain.xaml
	/// </summary>
	public partial class ViewMain
	{
		public ViewMain()
		{
			InitializeComponent();

			this.Loaded += View_Loaded;
			this.DataContextChanged += View_DataContextChanged;
			this.Unloaded += View_Unloaded;

			// The scheme is set only when the located service is a DataEditAppVisualService;
			// otherwise the grid keeps its default.
			var visualService = ApplicationInstance.Current.Services.Locate<IAppVisualService>() as DataEditAppVisualService;

			if (visualService != null)
				this.gridView.ColorScheme = visualService.CreateColorSchema(System.Windows.Media.Colors.Transparent);
		}

		void View_Loaded(object sender, RoutedEventArgs e)
		{
			// Focus is posted at Loaded priority so it runs after the Loaded event, once pending
			// layout work is done.
			this.Dispatcher.BeginInvoke(DispatcherPriority.Loaded,
				new System.Action(() => this.gridView.Focus()));
		}

		void View_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// A registration is made on every data-context change that resolves a context.
			var context = ModelHelper.ResolveContext(this);

			if (context != null)
				context.Mediator.Register<MsgActivateArea>(this, ActivateGrid_Handler);
		}

		void View_Unloaded(object sender, RoutedEventArgs e)
		{
			// These handlers unsubscribe themselves, so after an unload a later load no longer
			// focuses the grid.
			this.Loaded -= View_Loaded;
			this.DataContextChanged -= View_DataContextChanged;
			this.Unloaded -= View_Unloaded;
		}

		/// <summary>
		/// Returns true when the message is handled and false otherwise.
		/// </summary>
		bool ActivateGrid_Handler(object sender, MsgActivateArea message)
		{
			if (message.Area == ActivationArea.Grid)
			{
				if (sender == ViewModel?.DocumentPage)
				{
					this.Dispatcher.BeginInvoke(DispatcherPriority.Loaded,
						new System.Action(() => this.gridView.Focus()));

					return true;
				}
			}

			if (message.Area == ActivationArea.ActivityPanel)
			{
				this.Dispatcher.BeginInvoke(DispatcherPriority.Loaded,
					new System.Action(() => FocusHelper.FindAndFocusChild(this.activityPanel)));

				return true;
			}

			return false;
		}


		public ViewMainModel ViewModel => this.DataContext as ViewMainModel;
	}
}
