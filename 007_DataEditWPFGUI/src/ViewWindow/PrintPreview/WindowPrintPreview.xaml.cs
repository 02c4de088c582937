/*
 * Shows a print preview window driven by a WindowPrintPreviewModel that arrives through
 * DataContext. Assigning DataContext sets the view model, subscribes to its PropertyChanged and
 * restores the window position from the model's view settings. The Close command asks the model
 * whether it may complete and uses the model's result as DialogResult. Closing can be vetoed by
 * the model's ConfirmClose. Once closed, the position is saved, every handler hooked in the
 * constructor is detached and the model is released.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WelmeLio.ApplicationCore.WPF.SettingsSpecialised;
using WelmeLio.Core.WPFGUI.Theme.WindowStyle;

namespace DataEdit.WPFGUI.ViewWindow.PrintPreview
{
    /// <summary>
    /// Interaction logic for WindowPrintPreview.xaml
    /// </summary>
    public partial class WindowPrintPreview : ThemeWindow
    {
        #region Constructor
        public WindowPrintPreview()
        {
            InitializeComponent();

            Loaded                  += Window_Loaded;
            Closing                 += Window_Closing;
            Closed                  += Window_Closed;
            DataContextChanged      += Window_DataContextChanged;

            // Reading RoutedCommandBindings builds its collection on first access, so this line
            // creates it and registers the Close binding with the window.
            CommandBindings.AddRange(RoutedCommandBindings);
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            // A window shown without an owner keeps its own icon; this runs before the base call
            // so the copied icon is in place when the source initialises.
            if (Owner != null)
                Icon                = Owner.Icon;
            WindowHelper.HideMaximizeBox(this);
            base.OnSourceInitialized(e);
        }
        #endregion Constructor

        private CommandBindingCollection    _routedCommandBindings;

        #region Properties
        public WindowPrintPreviewModel ViewModel {
            get => _pagePerRowModel;
            private set {
                // The Equals check stops the same model from being subscribed twice. The old model
                // is unhooked before the swap so its later PropertyChanged events no longer reach
                // this window.
                if (!Equals(_pagePerRowModel, value))
                {
                    if (_pagePerRowModel != null)
                        _pagePerRowModel.PropertyChanged    -= ViewModel_PropertyChanged;
                    _pagePerRowModel    = value;
                    if (_pagePerRowModel != null)
                        _pagePerRowModel.PropertyChanged    += ViewModel_PropertyChanged;
                }
            }
        }
        private WindowPrintPreviewModel _pagePerRowModel;

        /** <summary>Routed Command Bindings</summary>
        <value>The routed command bindings.</value> */
        public CommandBindingCollection RoutedCommandBindings {
            get {
                // Created once and cached, so every later read returns the same instance that the
                // constructor added to CommandBindings.
                if (_routedCommandBindings is null)
                    _routedCommandBindings  = new CommandBindingCollection()
                    {
                        new CommandBinding(ApplicationCommands.Close,       ActionClose, CanClose),
                    };

                return _routedCommandBindings;
            }
        }

        private void ActionClose(object sender, ExecutedRoutedEventArgs e)
        {
            // A command parameter that is not a string reaches CompleteOperation as null. The
            // model's answer is set as DialogResult before Close, so the closing handlers still
            // run afterwards.
            DialogResult    = ViewModel.CompleteOperation(e.Parameter as string);
            Close();
        }

        private void CanClose(object sender, CanExecuteRoutedEventArgs e)
        {
            // With no view model, CanExecute keeps its default of false, so the Close command is
            // disabled and ActionClose is not reached through it.
            if (ViewModel is null)
                return;
            e.CanExecute = ViewModel.CanCompleteOperation(e.Parameter as string);
        }
        #endregion Properties

        #region EventHandlers
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Closing is cancelled only when a model exists and ConfirmClose returns exactly
            // false; with no model the window always closes.
            e.Cancel    = ViewModel != null && (ViewModel.ConfirmClose() == false);
        }

        private void Window_Closed(object sender, System.EventArgs e)
        {
            // The window's position is saved under the view settings path "Position", the same
            // path it is restored from, when a view model is set.
            if (ViewModel != null)
            {
                WindowPosition   wpSize    = new(ViewModel.ViewSettings.AddPath("Position"));

                wpSize.WindowToSettings(this);
            }
            // The handlers are detached after the position is saved. Setting ViewModel to null
            // goes through the setter, which also unsubscribes PropertyChanged.
            Loaded                  -= Window_Loaded;
            Closing                 -= Window_Closing;
            Closed                  -= Window_Closed;
            DataContextChanged      -= Window_DataContextChanged;

            ViewModel               = null;
        }

        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Assigning through the property keeps the PropertyChanged subscription in step with
            // the new DataContext.
            ViewModel               = DataContext as WindowPrintPreviewModel;

            WindowPosition   wpSize    = new(ViewModel.ViewSettings.AddPath("Position"));

            wpSize.SettingsToWindow(this, 900, 700);
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(ViewModel.ViewColumns):
                    break;
            }
        }
        #endregion EventHandlers
    }
}
