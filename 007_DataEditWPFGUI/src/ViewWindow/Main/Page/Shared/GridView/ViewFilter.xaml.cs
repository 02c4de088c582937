/*
 * Code-behind for the filter grid view, which applies a color scheme from the app visual service
 * when built and focuses the activity panel once loaded. Each data context change registers the
 * control on the main view model's mediator for MsgActivateArea. The handler moves focus to the
 * grid when this control's own page sent the message, or to the activity panel when that area is
 * asked for.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.WPFGUI.Messages;
using DataApp.Shared.WPFGUI.Services;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.WPFGUI.EntityRelationship.Helper;
using WelmeLio.Core.WPFGUI.Extensions;
using DataEdit.WPFGUI.Helper;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView
{
    /// <summary>
    /// Interaction logic for ViewFilter.xaml
    /// </summary>
    public partial class ViewFilter : UserControl
    {
        public ViewFilter() 
        {
            InitializeComponent();
            Loaded += View_Loaded;
            DataContextChanged += View_DataContextChanged;
            Unloaded += View_Unloaded;

            // The cast yields null when the service is of another type, leaving the grid's default
            // colors in place.
            var appVisualService = ApplicationInstance.Current.Services.Locate<IAppVisualService>() as DataEditAppVisualService;
            if (appVisualService != null) 
            {
                gridView.ColorScheme = appVisualService.CreateColorSchema(Constant.ColorContants.CalcHueOffset(2));
            }
        }

        #region Event handlers

        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus is queued at Loaded priority so the panel's children exist before the search
            // for a focusable child.
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new System.Action(() => FocusHelper.FindAndFocusChild(activityPanel)));
        }

        private void View_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            IViewModelMain viewModelExchange = ModelHelper.ResolveContext(this);
            // Nothing is registered when no main view model can be resolved from the context.
            viewModelExchange?.Mediator.Register<MsgActivateArea>(this, ActivateGrid_Handler);
        }

        private void View_Unloaded(object sender, RoutedEventArgs e)
        {
            // All three handlers are detached on unload, so loading the control again does not run
            // them.
            Loaded -= View_Loaded;
            DataContextChanged -= View_DataContextChanged;
            Unloaded -= View_Unloaded;
        }
        #endregion
        public ViewFilterModel ViewModel => DataContext as ViewFilterModel;

        #region Message handlers

        private bool ActivateGrid_Handler(object sender, MsgActivateArea message)
        {
            if (message.Area == ActivationArea.Grid)
                if (ReferenceEquals(sender, ViewModel?.DocumentPage))
                {
                    Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new System.Action(() => gridView.Focus()));
                    return true;
                }

            if (message.Area == ActivationArea.ActivityPanel)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new System.Action(() => FocusHelper.FindAndFocusChild(activityPanel)));
            }

            // The activity-panel case still returns false after queuing focus, as does any other
            // area.
            return false;
        }

        #endregion
    }
}
