/*
 * Code-behind for the job-execution window, which reads its view model from DataContext. The
 * constructor wires the window events and a Close command binding. The saved position is restored
 * whenever the data context changes and saved again on close, before every handler is unhooked.
 * Closing is gated by the view model: the command is enabled only when the model reports that it
 * can complete.
 */
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.SettingsSpecialised;
using System;
using System.Windows;
using System.Windows.Input;
using IconHelper = WelmeLio.ApplicationCore.WPF.SettingsSpecialised.WindowHelper;

namespace DataStream.WPFGUI.WindowView.ExecuteJob;

/// <summary>
/// Interaction logic for WindowExecuteJob.xaml
/// </summary>
public partial class WindowExecuteJob
{
    #region Fields

    private CommandBindingCollection _routedCommandBindings;

    #endregion

    #region Constructor

    public WindowExecuteJob()
    {
        InitializeComponent();
        Loaded += Window_Loaded;
        Closing += Window_Closing;
        Closed += Window_Closed;
        DataContextChanged += Window_DataContextChanged;
        // Adds the lazily built binding so that ApplicationCommands.Close raised inside the window
        // reaches ActionClose and CanClose.
        CommandBindings.AddRange(RoutedCommandBindings);
    }

    #endregion

    #region Windows Settings

    /// <summary>
    /// Runs once the native window exists, so the owner's icon can be borrowed and the minimise and
    /// maximise boxes hidden.
    /// </summary>
    protected override void OnSourceInitialized(EventArgs e)
    {
        if (Owner != null)
        {
            Icon = Owner.Icon;
        }

        IconHelper.HideMinimizeAndMaximizeBoxes(this);

        base.OnSourceInitialized(e);
    }

    #endregion

    #region Access

    public WindowExecuteJobModel ViewModel
    {
        get { return (WindowExecuteJobModel)DataContext; }
    }

    public CommandBindingCollection RoutedCommandBindings
    {
        get
        {
            // Built on first access and cached, so the constructor and any later reader share the
            // same collection.
            _routedCommandBindings ??= [
                    new CommandBinding(ApplicationCommands.Close, ActionClose, CanClose),
                ];

            return _routedCommandBindings;
        }
    }

    #endregion


    #region Commands

    private void ActionClose(object sender, ExecutedRoutedEventArgs e)
    {
        // The model's result is discarded and the window closes anyway; CanClose is what keeps the
        // command disabled while a job is processing.
        _ = ViewModel?.CompleteOperation(e.Parameter as string);
        Close();
    }
    private void CanClose(object sender, CanExecuteRoutedEventArgs e)
    {
        // Without a view model, CanExecute keeps its default of false, so Close stays disabled.
        if (ViewModel == null)
        {
            return;
        }

        e.CanExecute = ViewModel.CanCompleteOperation(e.Parameter as string);
    }

    #endregion

    #region Windows Events

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {

    }

    private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {

    }

    private void Window_Closed(object sender, EventArgs e)
    {
        // Saves the window position, when a view model is set, before the handlers are removed.
        if (ViewModel != null)
        {
            new WindowPosition(ViewModel.ViewSettings.AddPath("Position")).WindowToSettings(this);
        }
        Loaded -= Window_Loaded;
        Closing -= Window_Closing;
        Closed -= Window_Closed;
        DataContextChanged -= Window_DataContextChanged;
    }

    private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // Reads the position saved under the same "Position" path that Window_Closed writes, each
        // time a new view model is assigned.
        new WindowPosition(ViewModel.ViewSettings.AddPath("Position")).SettingsToWindow(this);
    }

    #endregion
}
