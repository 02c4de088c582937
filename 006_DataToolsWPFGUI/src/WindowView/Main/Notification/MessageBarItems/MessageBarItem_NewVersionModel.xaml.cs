/*
 * Drives the new-version message bar item by polling the update service and exposing status text,
 * button visibility and commands to its view. The constructor tries to locate the update service,
 * which may be absent, and starts a 150 ms dispatcher timer. Each tick compares the service's
 * LastStateChange with the last value seen; on a change, it takes CurrentState and recomputes the
 * status. States that need no bar close it through the host, which disposes the current item.
 * Download and install commands act on the update service, and the view commands send link
 * messages for the primary license.
 */
using DataTools.WPFGUI.WindowView.Main.Notification.Interface;
using DataTools.WPFGUI.WindowView.Main.Notification.MessageBar;
using WelmeLio.ApplicationCore.WPF.Areas.CheckVersion.Messages;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.EntityRelationship.Helper;
using WelmeLio.Core.WPFGUI.Messages;
using System;
using System.Windows.Threading;

namespace DataTools.WPFGUI.WindowView.Main.Notification.MessageBarItems
{
    /// <summary>
    /// Interaction logic for MessageBarItem_NewVersion.xaml
    /// </summary>
    public partial class MessageBarItem_NewVersion
    {
        /// <summary>
        /// Code-behind for the item view; ViewModel is the DataContext cast to the item model, or
        /// null if it is another type.
        /// </summary>
        public MessageBarItem_NewVersion()
        {
            InitializeComponent();
            CommandBindings.AddRange(ViewCommandBindings);
        }

        public MessageBarItem_NewVersionModel ViewModel => DataContext as MessageBarItem_NewVersionModel;

        private System.Windows.Input.CommandBindingCollection _commandBindings;
        public System.Windows.Input.CommandBindingCollection ViewCommandBindings => _commandBindings ??= [];
    }

    public class MessageBarItem_NewVersionModel : MessageBarItemModel, IMessageBarItem
    {

        private IAppUpdateService _appUpdateService;
        private WelmeLio.ApplicationCore.WPF.UpdateManagment.Model.UpdateShareStateModel _updateState;
        
        /// <summary>
        /// Created on the constructing thread, so its ticks run on that thread's dispatcher and can
        /// set bound properties directly.
        /// </summary>
        private readonly DispatcherTimer _timerUpdate = new();
        /// <summary>
        /// Starts at DateTime.MinValue so that the first tick after the service records a real
        /// state change sees a difference. If the service still reports MinValue, nothing is shown
        /// until it changes.
        /// </summary>
        private DateTime _lastUpdateChange = DateTime.MinValue;

        private string _updateStateMessage = string.Empty;
        private bool _showDownload = false;
        private bool _showInstall = false;

        private RelayCommand _relayCmdDownloadBack;
        private RelayCommand _relayCmdDownloadNow;
        private RelayCommand _relayCmdInstallClose;
        private RelayCommand _relayCmdInstallNow;
        private RelayCommand _relayCmdViewHistory;
        private RelayCommand _relayCmdViewDownload;


        public MessageBarItem_NewVersionModel(IMessageBarHost messageBarHost) : base(messageBarHost) 
        {
            // TryLocate may yield null; in that case every guarded command is disabled and the
            // timer tick does nothing.
            _appUpdateService = ApplicationInstance.Current.Services.TryLocate<IAppUpdateService>();
            _timerUpdate.Tick += _timerUpdate_Tick;
            _timerUpdate.Interval = TimeSpan.FromMilliseconds(150);
            _timerUpdate.IsEnabled = true;
        }

        protected override void DisposeObject()
        {
            // Unhooking and stopping the timer keeps it from calling into a disposed model.
            _timerUpdate.Tick -= _timerUpdate_Tick;
            _timerUpdate.IsEnabled = false;
            _appUpdateService = null;
            base.DisposeObject();
        }

        public string UpdateStatus
        {
            get => _updateStateMessage;
            set => SetAndNotify(ref _updateStateMessage, value);
        }

        /// <summary>
        /// Derived from the two flags; their setters raise this notification only when SetAndNotify
        /// reports an actual change.
        /// </summary>
        public bool ShowOptions => _showDownload || _showInstall;
        public bool ShowDownload
        {
            get => _showDownload;
            set
            {
                if (SetAndNotify(ref _showDownload, value))
                {
                    RaisePropertyChanged(nameof(ShowOptions));
                }
            }
        }
        public bool ShowInstall
        {
            get => _showInstall;
            set
            {
                if (SetAndNotify(ref _showInstall, value))
                {
                    RaisePropertyChanged(nameof(ShowOptions));
                }
            }
        }

        /// <summary>
        /// Commands are created once, on first read; each can-execute check only asks whether the
        /// update service was found.
        /// </summary>
        public RelayCommand CommandDownloadBack =>
            _relayCmdDownloadBack ?? (_relayCmdDownloadBack = new(ActionDownloadBack, CanDownloadBack));
        public RelayCommand CommandDownloadNow =>
            _relayCmdDownloadNow ?? (_relayCmdDownloadNow = new(ActionDownloadNow, CanDownloadNow));
        public RelayCommand CommandInstallClose =>
            _relayCmdInstallClose ?? (_relayCmdInstallClose = new(ActionInstallClose, CanInstallClose));
        public RelayCommand CommandInstallNow =>
            _relayCmdInstallNow ?? (_relayCmdInstallNow = new(ActionInstallNow, CanInstallNow));

        /// <summary>
        /// These two commands have no can-execute check and stay enabled; they act only when the
        /// host's license service has a primary license.
        /// </summary>
        public RelayCommand CommandViewHistory =>
            _relayCmdViewHistory ?? (_relayCmdViewHistory = new(ActionViewHistory));
        public RelayCommand CommandViewDownload =>
            _relayCmdViewDownload ?? (_relayCmdViewDownload = new(ActionViewDownload));


        private void ActionDownloadBack(object objParam)
        {
            if (_appUpdateService is null) return;
            // Starts a new check on the update service, then closes the bar through the host.
            _appUpdateService.StartCheck();
            MessageBar.CloseMessageBar();
        }

        private bool CanDownloadBack(object obj)
        {
            if (_appUpdateService is null) return false;
            return true;
        }


        private void ActionDownloadNow(object objParam)
        {
            if (_appUpdateService is null) return;
            // Bubbles a MsgShowCheckVersion message up; unlike the other update actions, it leaves
            // the bar open.
            this.SendMessageBubbleOne(new MsgShowCheckVersion(), true);
        }

        private bool CanDownloadNow(object obj)
        {
            if (_appUpdateService is null) return false;
            return true;
        }

        private void ActionInstallClose(object objParam)
        {
            if (_appUpdateService is null) return;
            _appUpdateService.InstallOnClose = true;
            MessageBar.CloseMessageBar();
        }

        private bool CanInstallClose(object obj)
        {
            if (_appUpdateService is null) return false;
            return true;
        }

        private void ActionInstallNow(object objParam)
        {
            if (_appUpdateService is null) return;

            // Close Windows
            var windowService = ApplicationInstance.Current.Services.Locate<Contract.IDataToolsWindowManagerService>();
            
            // Install on Close (To Catch Any Cases Where An Install Was Stopped)
            _appUpdateService.InstallOnClose = true;
            // The flag is set before CloseAllWindows runs, so it already holds during the close.
            // If the window service is not found, no windows are closed, but the bar still closes.
            windowService?.CloseAllWindows();

            // Close For Tidyness
            MessageBar.CloseMessageBar();
        }

        private bool CanInstallNow(object obj)
        {
            if (_appUpdateService is null) return false;
            return true;
        }

        private void ActionViewHistory(object objParam)
        {
            // Reads the license service through the host, which locates it on first use; with no
            // primary license, the command does nothing.
            var license = MessageBar.AppLicenses.PrimaryLicense;
            if (license is not null)
            {
                ApplicationInstance.Current.Mediator.SendOne(this, new MsgOpenLink(license.HistoryURL));
            }
        }
        private void ActionViewDownload(object objParam)
        {
            var license = MessageBar.AppLicenses.PrimaryLicense;
            if (license is not null)
            {
                ApplicationInstance.Current.Mediator.SendOne(this, new MsgOpenLink(license.DownloadURL));
            }
        }

        private void _timerUpdate_Tick(object sender, EventArgs e)
        {
            if (_appUpdateService is null) return;

            // Check For State Change
            if (_appUpdateService.LastStateChange != _lastUpdateChange)
            {
                // The timestamp and the state snapshot are taken together, so the next tick
                // compares against the state just shown.
                _lastUpdateChange = _appUpdateService.LastStateChange;
                _updateState = _appUpdateService.CurrentState;
                UpdateUpdateStatus();
            }
        }

        private void UpdateUpdateStatus()
        {

            // Example: UpdateAvailable sets show and showDownload, giving ShowDownload true,
            // ShowInstall false and ShowOptions true. DownloadingUpdate shows status text with no
            // buttons.
            bool show = false;
            bool showDownload = false;
            bool showInstall = false;
            if (_updateState != null)
            {
                // Any state not listed here, or a null state, leaves show false.
                switch (_updateState.UpdateState)
                {
                    case WelmeLio.ApplicationCore.WPF.UpdateManagment.Constant.UpdateState.DownloadingUpdateList:
                    case WelmeLio.ApplicationCore.WPF.UpdateManagment.Constant.UpdateState.DownloadingUpdate:
                        show = true;
                        break;
                    case WelmeLio.ApplicationCore.WPF.UpdateManagment.Constant.UpdateState.UpdateAvailable:
                        show = true;
                        showDownload = true;
                        break;
                    case WelmeLio.ApplicationCore.WPF.UpdateManagment.Constant.UpdateState.UpdateReady:
                        show = true;
                        showInstall = true;
                        break;
                }
            }

            if (!show)
            {
                // Closing through the host disposes the host's current item; when that is this
                // item, its timer stops.
                MessageBar.CloseMessageBar();
            }
            else
            {
                // The status text comes from the shared helper, given the state snapshot and the
                // environment's product name.
                UpdateStatus = WelmeLio.ApplicationCore.WPF.UpdateManagment.Helper.SharedStateHelper.GetStateMessage(_updateState, MessageBar.AppEnvironment.ProductName);
                // When the state moves from available to ready, the Download option is swapped for
                // Install.
                ShowDownload = showDownload;
                ShowInstall = showInstall;
            }
        }

    }
}
