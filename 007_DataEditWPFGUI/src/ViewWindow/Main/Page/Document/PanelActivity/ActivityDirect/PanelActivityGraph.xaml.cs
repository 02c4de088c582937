/*
 * Shows a ScottPlot chart taken from whichever PanelActivityGraphModel is the DataContext, and
 * redraws it when that model signals a new plot. The ViewModel setter moves the PropertyChanged
 * subscription from the old model to the new one, and a PlotLastChange notification resets the
 * control to the model's PlotCurrent. Loaded and Unloaded attach and detach the handlers, and
 * mouse events move, show or hide the first Crosshair on the plot, if there is one.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ScottPlot;
using ScottPlot.Plottable;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityDirect;

/// <summary>
/// Interaction logic for PanelActivityGraph.xaml
/// </summary>
public partial class PanelActivityGraph
{
    private PanelActivityGraphModel? _activityGraphModel;
    public PanelActivityGraph()
    {
        InitializeComponent();
        Loaded += OnLoaded;
        Unloaded += OnUnloaded;
        DataContextChanged += OnDataContextChanged;
        // ScottPlot's built-in right-click menu is swapped for the control's own ContextMenu,
        // which DeployCustomMenu opens.
        wpfPlot.RightClicked -= wpfPlot.DefaultRightClickEvent;
        wpfPlot.RightClicked += DeployCustomMenu;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        // Each handler is removed before it is added so it stays attached once, whether the
        // constructor's subscription is still there or OnUnloaded removed it before this load.
        Unloaded -= OnUnloaded;
        Unloaded += OnUnloaded;
        DataContextChanged -= OnDataContextChanged;
        DataContextChanged += OnDataContextChanged;
        wpfPlot.RightClicked -= DeployCustomMenu;
        wpfPlot.RightClicked += DeployCustomMenu;
        ViewModel = DataContext as PanelActivityGraphModel;
        RefreshData();
    }

    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
        // Clearing ViewModel detaches from the model's PropertyChanged, so a model that outlives
        // the view no longer calls RefreshData on it.
        ViewModel = null;
        DataContextChanged -= OnDataContextChanged;
        Unloaded -= OnUnloaded;
        wpfPlot.RightClicked -= DeployCustomMenu;
    }

    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        ViewModel = DataContext as PanelActivityGraphModel;
        RefreshData();
    }

    private void DeployCustomMenu(object sender, System.EventArgs e)
    {
        wpfPlot.ContextMenu!.IsOpen = true;
    }


    public PanelActivityGraphModel? ViewModel
    {
        get => _activityGraphModel;
        private set
        {
            // Assigning the same model again skips the subscribe step, so the handler is never
            // attached twice.
            if (!Equals(_activityGraphModel, value))
            {
                if (_activityGraphModel != null) _activityGraphModel.PropertyChanged -= _activityGraphModel_PropertyChanged;
                _activityGraphModel = value;
                if (_activityGraphModel != null) _activityGraphModel.PropertyChanged += _activityGraphModel_PropertyChanged;
                // Bindings inside the context menu resolve against the same model as the view.
                wpfPlot.ContextMenu!.DataContext = _activityGraphModel;
            }
        }
    }

    private void _activityGraphModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            // Only PlotLastChange causes a redraw; every other property change is ignored.
            case nameof(PanelActivityGraphModel.PlotLastChange):
                RefreshData();
               break;
        }
    }

    private void wpfPlot_OnMouseMove(object sender, MouseEventArgs e)
    {
        // The arguments 0,0 pick the first X and Y axes for converting the mouse position into
        // plot coordinates.
        var plt = wpfPlot.Plot.GetSettings(true).Plottables.OfType<Crosshair>().FirstOrDefault();
        if (plt!= null)
        {
            (double mouseCoordX, double mouseCoordY) = wpfPlot.GetMouseCoordinates(0,0);
            plt.X = mouseCoordX;
            plt.Y = mouseCoordY;
            wpfPlot.Refresh();
        }
    }

    private void wpfPlot_OnMouseEnter(object sender, MouseEventArgs e)
    {
        var plt = wpfPlot.Plot.GetSettings(true).Plottables.OfType<Crosshair>().FirstOrDefault();
        if(plt!= null)
        {
            plt.IsVisible = true;
            wpfPlot.Refresh();
        }
    }

    private void wpfPlot_OnMouseLeave(object sender, MouseEventArgs e)
    {
        var plt = wpfPlot.Plot.GetSettings(true).Plottables.OfType<Crosshair>().FirstOrDefault();
        if(plt!= null)
        {
            plt.IsVisible = false;
            wpfPlot.Refresh();
        }
    }
    
    private void RefreshData()
    {
        // With no model, the plot is left as it was.
        if (ViewModel==null)
            return;
        // Reset puts the model's current Plot into the control, and Refresh renders it.
        wpfPlot.Reset(ViewModel.PlotCurrent);
        wpfPlot.Refresh();
    }
}
