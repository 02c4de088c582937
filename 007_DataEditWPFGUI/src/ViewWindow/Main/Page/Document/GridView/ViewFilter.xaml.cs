/*
 * Code-behind for a grid view control with an activity panel. It moves keyboard focus in answer to
 * MsgActivateArea messages from the application mediator, which it registers for in the
 * constructor and on every Load and unregisters from on Unload. Each focus change is queued at
 * Loaded priority on the dispatcher.
 */
using DataApp.Shared.WPFGUI.Services;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.WPFGUI.Helper;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView.Shared;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Helper;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView
{
    /// <summary>
    /// Interaction logic for ViewFilter.xaml
    /// </summary>
    public partial class ViewFilter : UserControl
    {
        public ViewFilter()
        {
            InitializeComponent();
            // Registered here and again on each Load, and unregistered on Unload, so activation
            // messages reach only a view that is still in the tree.
            ZoneApplication.Current.Mediator.Register<MsgActivateArea>(this, ActivateGrid_Handler);
            this.Loaded += View_Loaded;
            this.Unloaded += View_Unloaded;
            // A scheme is applied only when the located visual service is a
            // DataEditAppVisualService; this view passes offset 2, where the duplicate-rows view
            // passes 3.
            if (ZoneApplication.Current.Services.Locate<IAppVisualService>() is DataEditAppVisualService appVisualService)
            {
                gridView.ColorScheme = appVisualService.CreateColorSchema(ColorContants.CalcHueOffset(2));
            }
        }
        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            // Clears this control's registrations and registers again, so the handler is back in
            // place after an Unload removed it.
            ZoneApplication.Current.Mediator.UnRegister(this);
            ZoneApplication.Current.Mediator.Register<MsgActivateArea>(this, ActivateGrid_Handler);
            // Runs after loading completes, so the panel's children exist when a focusable child
            // is searched for.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, (Action)(() =>
            {
                FocusHelper.FindAndFocusChild(activityPanel); // Focus for control
            }));
        }
        private void View_Unloaded(object sender, RoutedEventArgs e)
        {
            ZoneApplication.Current.Mediator.UnRegister(this);
            // Both handlers stay attached so a reloaded control registers and focuses again.
        }

        /// <summary>
        /// Null until the DataContext is a ViewFilterModel; a Document message then matches only a
        /// null sender.
        /// </summary>
        public ViewFilterModel? ViewModel => this.DataContext as ViewFilterModel;
        /// <summary>
        /// A Document message focuses the grid only when it comes from this view's own page, in
        /// which case the handler returns true.
        /// </summary>
        private bool ActivateGrid_Handler(object sender, MsgActivateArea message)
        {
            if (message.Area == ActivationArea.Document)
            {
                // Reference equality means only the view belonging to the activated page takes
                // focus when several pages are registered.
                if (sender == ViewModel?.DocumentPage)
                {
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, (Action)(() =>
                    {
                        this.gridView.Focus();
                    }));
                    return true;
                }
            }
            else if (message.Area == ActivationArea.Panel)
            {
                // Focus moves into the activity panel for a message from any sender, and execution
                // then reaches the final return false.
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, (Action)(() =>
                {
                    FocusHelper.FindAndFocusChild(activityPanel); // Focus for control
                }));
            }
            return false;
        }
    }
}
