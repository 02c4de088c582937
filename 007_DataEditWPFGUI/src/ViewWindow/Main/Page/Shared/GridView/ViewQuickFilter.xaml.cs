/*
 * Code-behind for the quick-filter grid view. It works like ViewMain, except that its color scheme
 * uses a hue offset of 1 and loading focuses a child of the activity panel rather than the grid.
 * MsgActivateArea messages from the resolved context's mediator move focus: grid activation only
 * when sent by this view model's DocumentPage, and activity-panel activation from any sender.
 */
using DataApp.Shared.WPFGUI.Services;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView.Constant;
using DataEdit.Engine.Actions.Constant.Execution;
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
	/// Interaction logic for ViewQuickFilter.xaml
	/// </summary>
	public partial class ViewQuickFilter
	{
		public ViewQuickFilter()
		{
			InitializeComponent();

			this.Loaded += View_Loaded;
			this.DataContextChanged += View_DataContextChanged;
			this.Unloaded += View_Unloaded;

			// The scheme is set only when the located service is a DataEditAppVisualService;
			// otherwise the grid keeps its default.
			var visualService = ApplicationInstance.Current.Services.Locate<IAppVisualService>() as DataEditAppVisualService;
			if (visualService != null)
				this.gridView.ColorScheme = visualService.CreateColorSchema(ColorContants.CalcHueOffset(1));
		}

		void View_Loaded(object sender, RoutedEventArgs e)
		{
			// Posted at Loaded priority so the search for a focusable child runs after the Loaded
			// event, once pending layout work is done.
			this.Dispatcher.BeginInvoke(DispatcherPriority.Loaded,
				new System.Action(() => FocusHelper.FindAndFocusChild(this.activityPanel)));
		}

		void View_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var context = ModelHelper.ResolveContext(this);

			// A registration is made on every data-context change that resolves a context.
			if (context != null)
				context.Mediator.Register<MsgActivateArea>(this, ActivateGrid_Handler);
		}

		void View_Unloaded(object sender, RoutedEventArgs e)
		{
			// These handlers unsubscribe themselves, so after an unload a later load no longer
			// moves focus.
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


		public ViewQuickFilterModel ViewModel => this.DataContext as ViewQuickFilterModel;
	}
}
