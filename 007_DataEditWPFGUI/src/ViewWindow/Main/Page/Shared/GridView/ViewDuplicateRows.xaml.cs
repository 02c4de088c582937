/*
 * Code-behind for the duplicate-rows view that handles grid colouring and focus. On construction
 * it applies a colour scheme to the grid when the DataEdit visual service is available. Once
 * loaded, it focuses the activity panel. Whenever the data context resolves to a main view model,
 * it subscribes to that model's mediator for area-activation messages. Those messages move focus
 * to the grid or the activity panel. On unload it detaches its own event handlers.
 */
using DataApp.Shared.WPFGUI.Services;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView.Constant;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.WPFGUI.EntityRelationship.Helper;
using WelmeLio.Core.WPFGUI.Extensions;
using System;
using System.Windows;
using System.Windows.Controls;
using DataEdit.WPFGUI.Helper;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView
{
    /// <summary>
    /// Interaction logic for ViewDuplicateRows.xaml
    /// </summary>
    public partial class ViewDuplicateRows : UserControl
    {
        public ViewDuplicateRows()
        {
            InitializeComponent();

            Loaded += View_Loaded;
            DataContextChanged += View_DataContextChanged;
            Unloaded += View_Unloaded;

            // The scheme is set only when the located service is the DataEdit-specific type. Any
            // other service leaves the grid's scheme unchanged.
            if (ApplicationInstance.Current.Services.Locate<IAppVisualService>() is DataApp.Shared.WPFGUI.Services.DataEditAppVisualService appVisualService)
            {                
                gridView.ColorScheme = appVisualService.CreateColorSchema(ColorContants.CalcHueOffset(3));
            }
        }

        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            // Deferred to Loaded priority so the panel's children exist before a focusable child
            // is searched for.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, (Action)(() => FocusHelper.FindAndFocusChild(activityPanel)));
        }

        private void View_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (ModelHelper.ResolveContext(this) is IViewModelMain model)
            {
                // Registers only when the resolved context is an IViewModelMain. The handler then
                // sees every MsgActivateArea sent through that model's mediator.
                model.Mediator.Register<MsgActivateArea>(this, ActivateGrid_Handler);
            }
        }

        private void View_Unloaded(object sender, RoutedEventArgs e)
        {
            // After the first unload the control no longer reacts to later Loaded or
            // DataContextChanged events, even if it is shown again.
            Loaded -= View_Loaded;
            DataContextChanged -= View_DataContextChanged;
            Unloaded -= View_Unloaded;
        }

        public ViewDuplicateRowsModel ViewModel => DataContext as ViewDuplicateRowsModel;
        private bool ActivateGrid_Handler(object sender, MsgActivateArea message)
        {
            // Grid activation is honoured only when the sender is this view's document page, so
            // requests meant for other pages do not take focus. A true return signals the message
            // was handled.
            if (message.Area == ActivationArea.Grid)
            {
                if (ReferenceEquals(sender, ViewModel?.DocumentPage))
                {
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, (Action)(() => gridView.Focus()));
                    return true;
                }
            }

            // Activity-panel activation is honoured regardless of sender.
            if (message.Area == ActivationArea.ActivityPanel)
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, (Action)(() => FocusHelper.FindAndFocusChild(activityPanel)));
                return true;
            }
                
            return false;
        }

    }
}
