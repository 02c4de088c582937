using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using DataEdit.Engine.Actions.Constant.Execution;
using DataApp.Shared.WPFGUI.AppearanceManagement.Model;
using WelmeLio.Core.Architecture.ZoneManager;
using DataEdit.WPFGUI.Helper;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView.Control;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView.Effects;
using DataApp.Shared.WPFGUI.Services;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.Effects;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView
{
    /// <summary>
    ///     Provides a user interface control that displays the main data grid view and manages interaction with the
    ///     underlying view model.
    /// </summary>
    /// <remarks>
    ///     ViewMain encapsulates the logic for presenting and interacting with the primary data grid
    ///     in the application. It automatically configures the color scheme based on the application's visual service
    ///     and provides handling for focus events and message-based activation. The view model can be accessed via the
    ///     ViewModel property when data binding or direct interaction is required.
    /// </remarks>
    public partial class ViewMain
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="ViewMain"/> class.
        /// </summary>
        /// <remarks>
        ///     This constructor sets up the main view for the data application, configuring grid
        ///     appearance and associating the grid with a color scheme. The constructor must be called to
        ///     properly initialize the view before displaying it to the user.
        /// </remarks>
        public ViewMain()
        {
            InitializeComponent();

            // The mediator keeps this registration until Unloaded, where it is removed; Loaded
            // registers again.
            ZoneApplication.Current.Mediator.Register<MsgActivateArea>(this, ActivateGrid_Handler);
            Loaded += View_Loaded;
            Unloaded += View_Unloaded;

            // The color scheme is applied only when the visual service is the DataEdit
            // implementation. Otherwise the grid keeps its default colors.
            if (ZoneApplication.Current.Services.Locate<IAppVisualService>() is DataEditAppVisualService dataService)
            {
                gridView.ColorScheme = dataService.CreateColorSchema(Colors.Transparent);
            }
        }

        /// <summary>
        ///     Handles the Loaded event to set the focus on the grid view control after all elements are loaded and
        ///     rendered.
        /// </summary>
        /// <param name="sender">
        ///     The source object that raised the event, typically the loaded UI element.
        /// </param>
        /// <param name="e">
        ///     The event data associated with the Loaded event.
        /// </param>
        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            ZoneApplication.Current.Mediator.UnRegister(this);
            ZoneApplication.Current.Mediator.Register<MsgActivateArea>(this, ActivateGrid_Handler);
            // Focus is deferred to Loaded priority so the grid can accept it after layout
            // finishes.
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded,
                                   new Action(() =>
                                              {
                                                  gridView.Focus();
                                              }));
        }

        /// <summary>
        ///     Handles the unloading of the view by unregistering from global mediator events.
        /// </summary>
        /// <remarks>
        ///     Call this method when the view is no longer needed to ensure all event subscriptions are
        ///     cleaned up, preventing memory leaks.
        /// </remarks>
        /// <param name="sender">
        ///     The source of the event, typically the object unloading the view.
        /// </param>
        /// <param name="e">
        ///     The event data associated with the unload event.
        /// </param>
        private void View_Unloaded(object sender, RoutedEventArgs e)
        {
            // Every mediator registration for this view is removed. Loaded stays attached, so a
            // view that is unloaded and then reloaded gets focus and activation handling again.
            ZoneApplication.Current.Mediator.UnRegister(this);
        }

        /// <summary>
        ///     Gets the view model associated with the current data context.
        /// </summary>
        /// <remarks>
        ///     Use this property to access the strongly typed view model for data binding, command
        ///     execution, or state inspection. The view model provides properties and methods specific to the main view
        ///     implementation. If the current data context does not match the expected view model type, the property
        ///     returns null.
        /// </remarks>
        public ViewMainModel ViewModel => DataContext as ViewMainModel;

        /// <summary>
        ///     Handles activation messages for grid and panel areas, bringing the specified area to the foreground and
        ///     focusing the relevant control.
        /// </summary>
        /// <remarks>
        ///     This method is typically used to focus the main grid view or activity panel in response to
        ///     application events, ensuring the appropriate UI element receives user interaction focus.
        ///     Returns false if the activation area is not recognized or does not match the current context.
        /// </remarks>
        /// <param name="sender">
        ///     The object that sent the activation request. Used to determine if the request originated from a
        ///     recognized source.
        /// </param>
        /// <param name="message">
        ///     The activation message containing the area to be activated and any related context information.
        /// </param>
        /// <returns>
        ///     true if the activation was handled and the focus was set; otherwise, false.
        /// </returns>
        private bool ActivateGrid_Handler(object sender, MsgActivateArea message)
        {
            // Process Grid Event
            if (message.Area == ActivationArea.GridArea)
            {
                // Only the page that owns this view may focus its grid. Other pages get false, so
                // their own views can handle the message.
                if (sender == ViewModel?.DocumentPage)
                {
                    Dispatcher.BeginInvoke(DispatcherPriority.Loaded,
                                           new Action(() =>
                                                      {
                                                          gridView.Focus();
                                                      }));

                    return true;
                }

                return false;
            }

            // ProcessPanel Event
            if (message.Area == ActivationArea.ActivityPanel)
            {
                // Panel activation is not checked against the sender, so every loaded main view
                // handles it and returns true.
                Dispatcher.BeginInvoke(DispatcherPriority.Loaded,
                                       new Action(() =>
                                                  {
                                                      FocusHelper.FindAndFocusChild(activityPanel);
                                                  }));

                return true;
            }

            return false;
        }
    }
}
