/*
 * Code-behind for the construction grid view that gives the grid its colour scheme, moves keyboard
 * focus when the view loads and answers focus requests sent through the application mediator.
 * Mediator registration follows the view's Loaded and Unloaded events, so a view that has left the
 * tree stops reacting. A request for the grid area is answered only by the view whose view model
 * belongs to the sending document page, while a request for the right panel is answered by any
 * registered view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DataApp.Shared.WPFGUI.Contract;
using DataApp.Shared.WPFGUI.Services;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.WPFGUI.Helper;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView.Constant;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;
using WelmeLio.Core.WPFGUI.Visuals.Icons.Micron;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView;

public partial class ViewConstruct
{
    public ViewConstruct()
    {
        InitializeComponent();
        // Focus requests arrive through the mediator; registration is undone on unload and made
        // again on each load, so only a view in the tree answers them.
        ZoneApplication.Current.Mediator.Register<MsgActivateArea>(this, ActivateGrid_Handler);
        Loaded += View_Loaded;
        Unloaded += View_Unloaded;

        // The colour scheme is replaced only when the located service is the DataEdit
        // implementation; with any other service, or none, the grid keeps its default scheme.
        if (ZoneApplication.Current.Services.Locate<IAppVisualService>() is DataEditAppVisualService svc)
        {
            gridView.ColorScheme = svc.CreateColorSchema(ColorContants.CalcHueOffset(4));
        }
    }

    private void View_Loaded(object sender, RoutedEventArgs e)
    {
        // Dropping the existing registration first, including the one made in the constructor,
        // keeps this view to a single registration however often it is loaded.
        ZoneApplication.Current.Mediator.UnRegister(this);
        ZoneApplication.Current.Mediator.Register<MsgActivateArea>(this, ActivateGrid_Handler);
        // Focus is queued at Loaded priority so it runs after the current load pass has finished,
        // not inside the event handler.
        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, (Action)(() =>
        {
            FocusHelper.FindAndFocusChild(activityPanel);
        }));
    }
    
    /// <summary>
    /// Both handlers stay attached, so a reload of the same control re-registers and re-focuses
    /// the panel.
    /// </summary>
    private void View_Unloaded(object sender, RoutedEventArgs e)
    {
        ZoneApplication.Current.Mediator.UnRegister(this);
    }

    public ViewConstructModel? ViewModel => DataContext as ViewConstructModel;

    /// <summary>
    /// A true result tells the mediator that this view handled the message; false is returned for
    /// areas this view does not serve.
    /// </summary>
    private bool ActivateGrid_Handler(object sender, MsgActivateArea message)
    {
        if (message.Area == ActivationArea.GridViewConstruct)
        {
            // Several documents can each host this view, so only the view whose view model belongs
            // to the sending page takes focus.
            if (sender == ViewModel?.DocumentPage)
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, (Action)(() =>
                {
                    gridView.Focus();
                }));
                return true;
            }
        }
        
        if (message.Area == ActivationArea.RightPanel)
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, (Action)(() =>
            {
                FocusHelper.FindAndFocusChild(activityPanel);
            }));
            return true;
        }

        return false;
    }
}
