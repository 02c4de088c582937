/*
 * Code-behind for a grid view control that moves keyboard focus between its grid and its activity
 * panel. When the data context resolves to an IViewModelMain, it registers with that model's
 * mediator for MsgActivateArea messages, and the handler picks the child to focus. Each focus
 * change is queued on the dispatcher at Loaded priority, so it runs after pending layout and load
 * work rather than inline.
 */
using DataApp.Shared.WPFGUI.Services;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView.Constant;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.WPFGUI.EntityRelationship.Helper;
using WelmeLio.Core.WPFGUI.Extensions;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DataEdit.WPFGUI.Helper;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView;

public partial class ViewConstruct : UserControl
{
	public ViewConstruct()
	{
		InitializeComponent();
		Loaded += View_Loaded;
		DataContextChanged += View_DataContextChanged;
		Unloaded += View_Unloaded;
		if (ApplicationInstance.Current.Services
			.Locate<IAppVisualService>() is DataEditAppVisualService visualService)
		{
			// Applied only when the located visual service is the DataEditAppVisualService type;
			// otherwise the grid keeps its default scheme.
			gridView.ColorScheme = visualService.CreateColorSchema(
				ColorContants.CalcHueOffset(4));
		}
	}

	void View_Loaded(object sender, RoutedEventArgs e)
	{
		// Focus once the view is actually ready
		Dispatcher.BeginInvoke(DispatcherPriority.Loaded, () =>
		{
			FocusHelper.FindAndFocusChild(activityPanel);
		});
	}

	void View_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
	{
		if (ModelHelper.ResolveContext(this) is IViewModelMain model)
		{
			model.Mediator.Register<MsgActivateArea>(this,
				ActivateGrid_Handler);
		}
	}

	void View_Unloaded(object sender, RoutedEventArgs e)
	{
		Loaded -= View_Loaded;
		DataContextChanged -= View_DataContextChanged;
		Unloaded -= View_Unloaded;
	}

	/// <summary>
	/// Gets the <see cref="ViewConstructModel"/>.
	/// </summary>
	public ViewConstructModel ViewModel
		=> DataContext as ViewConstructModel;

	/// <summary>
	/// Activate grid command.
	/// </summary>
	bool ActivateGrid_Handler(object sender, MsgActivateArea message)
	{
		if (message.Area == ActivationArea.Grid)
		{
			// A Grid request is honoured only when it comes from this view's own document page;
			// otherwise it falls through and the handler returns false.
			if (sender == ViewModel?.DocumentPage)
			{
				// Focus once the view is actually ready
				Dispatcher.BeginInvoke(DispatcherPriority.Loaded, () =>
				{
					gridView.Focus();
				});

				return true;
			}
		}

		// Activity panel requests have no sender check.
		if (message.Area == ActivationArea.ActivityPanel)
		{
			Dispatcher.BeginInvoke(DispatcherPriority.Loaded, () =>
			{
				FocusHelper.FindAndFocusChild(activityPanel);
			});

			return true;
		}

		return false;
	}
}
