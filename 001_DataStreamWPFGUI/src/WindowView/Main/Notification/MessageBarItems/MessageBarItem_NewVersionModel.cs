/*
 * Bar item that reports the state of the application update check. A DispatcherTimer polls the
 * update service every 150 ms. Whenever the service's LastStateChange timestamp moves, the item
 * copies the current UpdateState and rebuilds the status text, together with flags that show the
 * download or install options. The commands start a background download, open the update dialog,
 * schedule installation on close, or open the license's history or download link; several of them
 * close the bar afterwards. When a state yields no text, the item closes the bar, which disposes
 * it and stops the timer.
 */
using System;
using System.Text;
using System.Windows.Threading;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.ApplicationCore.WPF.UpdateManagment.Constant;
using DataStream.WPFGUI.WindowView.Main.Notification.MessageBar;
using DataStream.WPFGUI.WindowView.Main.Notification.Interface;
using WelmeLio.ApplicationCore.WPF.UpdateManagment.Model;

namespace DataStream.WPFGUI.WindowView.Main.Notification.MessageBarItems
{
    public class MessageBarItem_NewVersionModel : MessageBarItemModel, IMessageBarItem
    {
        private IAppUpdateService _appUpdateService;
        /// <summary>
        /// Runs on the UI dispatcher, so its ticks can update bound properties directly.
        /// </summary>
        private readonly DispatcherTimer _timerUpdate = new DispatcherTimer();
        /// <summary>
        /// Starts at MinValue so the first tick picks up any state the service has already
        /// reported. While the service's timestamp also equals MinValue, no text is built.
        /// </summary>
        private DateTime _lastUpdateChange = DateTime.MinValue;
        /// <summary>
        /// A snapshot taken on the tick that saw a new timestamp. UpdateUpdateStatus reads only
        /// this copy.
        /// </summary>
        private UpdateShareStateModel _updateState;

        private string _updateStateMessage = string.Empty;

        private bool _showDownload;
        private bool _showInstall;
        
        private RelayCommand _relayCmdDownloadBack;
        private RelayCommand _relayCmdDownloadNow;
        private RelayCommand _relayCmdInstallClose;
        private RelayCommand _relayCmdInstallNow;
        private RelayCommand _relayCmdViewHistory;
        private RelayCommand _relayCmdViewDownload;

        public MessageBarItem_NewVersionModel(IMessageBarHost messageBarHost) : 
            base(messageBarHost)
        {
            // The service is located once. If it is null, every handler returns early and every
            // CanX reports false.
            _appUpdateService = ZoneApplication.Current.Services.Locate<IAppUpdateService>();
            _timerUpdate.Tick += _timerUpdate_Tick;
            _timerUpdate.Interval = TimeSpan.FromMilliseconds(150);
            // Setting IsEnabled starts the polling at once, so the first refresh comes about 150
            // ms after construction.
            _timerUpdate.IsEnabled = true;
        }

        protected override void DisposeObject()
        {
            // The handler is detached and the timer stopped. Otherwise, ticks after disposal would
            // keep running against a released host.
            _timerUpdate.Tick -= _timerUpdate_Tick;
            _timerUpdate.IsEnabled = false;
            _appUpdateService = null;

            base.DisposeObject();
        }

        public string UpdateStatus { get => _updateStateMessage; set => SetAndNotify(ref _updateStateMessage, value); }

        /// <summary>
        /// True when either option is offered. Both setters raise a change for it only when
        /// SetAndNotify reports that their own value changed.
        /// </summary>
        public bool ShowOptions { get => _showDownload || _showInstall; }
        public bool ShowDownload { 
            get => _showDownload; 
            set {
                if (SetAndNotify(ref _showDownload, value))
                {
                    RaisePropertyChanged(nameof(ShowOptions));
                }
            } 
        }
        public bool ShowInstall  {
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
        /// Each command is created on first access and cached. The CanX checks all reduce to
        /// whether the update service is still held.
        /// </summary>
        public RelayCommand CommandDownloadBack => _relayCmdDownloadBack ?? (_relayCmdDownloadBack = new RelayCommand(ActionDownloadBack, CanDownloadBack));
        public RelayCommand CommandDownloadNow => _relayCmdDownloadNow ?? (_relayCmdDownloadNow = new RelayCommand(ActionDownloadNow, CanDownloadNow));
        public RelayCommand CommandInstallClose => _relayCmdInstallClose ?? (_relayCmdInstallClose = new RelayCommand(ActionInstallClose, CanInstallClose));
        public RelayCommand CommandInstallNow => _relayCmdInstallNow ?? (_relayCmdInstallNow = new RelayCommand(ActionInstallNow, CanInstallNow));
        public RelayCommand CommandViewHistory => _relayCmdViewHistory ?? (_relayCmdViewHistory = new RelayCommand(ActionViewHistory));
        public RelayCommand CommandViewDownload => _relayCmdViewDownload ?? (_relayCmdViewDownload = new RelayCommand(ActionViewDownload));

        private void ActionDownloadBack(object objParam)
        {
            if (_appUpdateService == null)
            {
                return;
            }

            // Starts the update check with true passed in, then closes the bar, which disposes
            // this item.
            _appUpdateService.StartCheck(true);
            MessageBar.CloseMessageBar();
        }

        /// <summary>
        /// This check and the other three like it return false after disposal, because
        /// DisposeObject nulls the service.
        /// </summary>
        private bool CanDownloadBack(object obj)
        {
            if (_appUpdateService == null)
            {
                return false;
            }

            return true;
        }

        private void ActionDownloadNow(object objParam)
        {
            if (_appUpdateService == null)
            {
                return;
            }

            // Opens the update service's dialog and leaves the bar open.
            _appUpdateService.ShowDialog();
        }

        private bool CanDownloadNow(object obj)
        {
            if (_appUpdateService == null)
            {
                return false;
            }

            return true;
        }

        private void ActionInstallClose(object objParam)
        {
            if (_appUpdateService == null)
            {
                return;
            }

            // Only marks the update to install when the application closes; the application keeps
            // running and the bar is closed.
            _appUpdateService.InstallOnClose = true;
            MessageBar.CloseMessageBar();
        }

        private bool CanInstallClose(object obj)
        {
            if (_appUpdateService == null)
            {
                return false;
            }

            return true;
        }

        private void ActionInstallNow(object objParam)
        {
            if (_appUpdateService == null)
            {
                return;
            }

            // The update installs on close, so the main window is closed now; the bar is closed
            // first, as closing the window disposes its model and this item with it.
            _appUpdateService.InstallOnClose = true;
            MessageBar.CloseMessageBar();
            System.Windows.Application.Current.MainWindow?.Close();
        }

        private bool CanInstallNow(object obj)
        {
            if (_appUpdateService == null)
            {
                return false;
            }

            return true;
        }

        private void ActionViewHistory(object objParam)
        {
            // Does nothing when there is no primary license. Otherwise the link is handed to the
            // mediator as an open-link message instead of being opened here.
            var license = MessageBar.AppLicenses.PrimaryLicense;
            if (license != null)
            {
                ZoneApplication.Current.Mediator.SendOne(this, new WelmeLio.Core.WPFGUI.Messages.MsgOpenLink(license.HistoryURL));
            }
        }

        private void ActionViewDownload(object objParam)
        {
            var license = MessageBar.AppLicenses.PrimaryLicense;
            if (license != null)
            {
                ZoneApplication.Current.Mediator.SendOne(this, new WelmeLio.Core.WPFGUI.Messages.MsgOpenLink(license.DownloadURL));
            }
        }

        /// <summary>
        /// Polling step: it compares the service's timestamp with the last one seen, so the text is
        /// rebuilt only once per state change and not on every tick.
        /// </summary>
        private void _timerUpdate_Tick(object sender, EventArgs e)
        {
            if (_appUpdateService == null)
            {
                return;
            }

            // Any difference counts as a change, including a timestamp that moves backwards.
            if (_appUpdateService.LastStateChange != _lastUpdateChange)
            {
                _lastUpdateChange = _appUpdateService.LastStateChange;
                _updateState = _appUpdateService.UpdateState;

                UpdateUpdateStatus();
            }
        }

        /// <summary>
        /// Builds the status text and the two option flags from the snapshot, then either publishes
        /// them or closes the bar when there is nothing to say.
        /// </summary>
        private void UpdateUpdateStatus()
        {
            var result = new StringBuilder();
            bool showDownload = false, showInstall = false;
            // With no snapshot, the text stays empty and the bar is closed below.
            if (_updateState != null)
            {
                switch (_updateState.ProcessState)
                {
                    case UpdateProcessState.Progress:
                        result.Append("Update check in progress.");
                        break;

                    // The error text, when present, goes on its own line under the fixed failure
                    // sentence.
                    case UpdateProcessState.Error:
                        result.Append("Update check failed.");
                        if (!string.IsNullOrEmpty(_updateState.ErrorMessage))
                        {
                            result.AppendLine();
                            result.Append(_updateState.ErrorMessage);
                        }
                        break;
                }
                
                // The outcome is read only after the check has completed. Progress and Error
                // produce text only from the switch above.
                if (_updateState.ProcessState == UpdateProcessState.Complete)
                {
                    switch (_updateState.UpdateState)
                    {
                        // Current and Skipped share the same up-to-date message, and neither
                        // offers an option.
                        case UpdateState.Current:
                        case UpdateState.Skipped:
                            result.Append(MessageBar.AppEnvironment.ProductName);
                            result.Append(" is up to date.");
                            break;

                        // Example: NewVersion "2.1" with product name "P" gives "Version 2.1 of P
                        // is available for download." and enables the download option.
                        case UpdateState.Available:
                            result.Append("Version ");
                            result.Append(_updateState.NewVersion);
                            result.Append(" of ");
                            result.Append(MessageBar.AppEnvironment.ProductName);
                            result.Append(" is available for download.");
                            showDownload = true;
                            break;

                        case UpdateState.Downloaded:
                            result.Append("Version ");
                            result.Append(_updateState.NewVersion);
                            result.Append(" of ");
                            result.Append(MessageBar.AppEnvironment.ProductName);
                            result.Append(" is ready to install.");
                            showInstall = true;
                            break;
                    }
                }
            }

            // An empty text means a state with no message, such as a completed check with an
            // unlisted UpdateState or a null snapshot. Closing disposes this item, so the method
            // returns at once without touching any properties.
            if (result.Length == 0 && !showDownload && !showInstall)
            {
                MessageBar.CloseMessageBar();
                return;
            }

            // The text is published before the flags, and each flag raises ShowOptions only when
            // it actually changes.
            UpdateStatus = result.ToString();
            ShowDownload = showDownload;
            ShowInstall = showInstall;
        }
    }
}
