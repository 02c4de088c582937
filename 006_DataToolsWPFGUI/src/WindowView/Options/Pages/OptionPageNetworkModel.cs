/*
 * View model for the network options page. Proxy and update settings are exposed as properties
 * that read and write ApplicationSettings on the settings container, raising change notifications
 * only when a write reports an actual change. While the page is open, a 150 ms dispatcher timer
 * polls the located update service. When the service's state-change time moves, the timer
 * refreshes the status message and the next scheduled check. Until PageOpen runs the service is
 * null, so the update commands and timer do nothing; PageClose stops the timer before the base
 * class drops the container.
 */
using System;
using System.Windows.Controls;
using System.Windows.Threading;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.ApplicationCore.WPF.UpdateManagment.Helper;
using WelmeLio.ApplicationCore.WPF.UpdateManagment.Model;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.EntityRelationship.Helper;
using DataTools.WPFGUI.WindowView.Options.Pages.Shared;

namespace DataTools.WPFGUI.WindowView.Options.Pages
{
    /// <summary>
    /// View/viewmodel for the network options page
    /// </summary>
    public class OptionPageNetworkModel : OptionPageBase
    {
        #region Fields

        /// <summary>
        /// Lives for the whole model; PageOpen and PageClose attach and detach its Tick handler.
        /// </summary>
        private readonly DispatcherTimer _timerUpdate = new DispatcherTimer();

        private IAppUpdateService _appUpdateService;
        private UpdateShareStateModel _updateState;
        private DateTime? _updateNext;
        /// <summary>
        /// Starts at DateTime.MinValue so the first tick after opening refreshes the status, unless
        /// the service reports that same time.
        /// </summary>
        private DateTime _lastUpdateChange = DateTime.MinValue;
        private string _updateStateMessage = string.Empty;

        private RelayCommand _relayCmdUpdateShow;
        private RelayCommand _relayCmdUpdateReset;

        #endregion

        #region Constructor

        public OptionPageNetworkModel(WindowOptionsModel settingsContainer)
            : base(settingsContainer)
        {
        }

        #endregion

        #region Public Properties

        public override String Title
        {
            get
            {
                return ("Network Settings");
            }
        }

        #region Proxy

        public Boolean UseProxy
        {
            get
            {
                return (SettingsContainer.ApplicationSettings.GetValue("Proxy/Enabled", false));
            }
            set
            {
                // SetValue returns false when the value equals the cached one, so assigning the
                // current value raises no notification.
                if (SettingsContainer.ApplicationSettings.SetValue("Proxy/Enabled",
                    value) == true)
                {
                    RaisePropertyChanged(nameof(UseProxy));
                }
            }
        }

        public String ProxyAddress
        {
            get
            {
                return (SettingsContainer.ApplicationSettings.GetValue("Proxy/Address", String.Empty));
            }
            set
            {
                if (SettingsContainer.ApplicationSettings.SetValue("Proxy/Address",
                    value) == true)
                {
                    RaisePropertyChanged(nameof(ProxyAddress));
                }
            }
        }

        public Int32 ProxyPort
        {
            get
            {
                // Defaults to 8080 when no port is stored.
                return (SettingsContainer.ApplicationSettings.GetValue("Proxy/Port", 8080));
            }
            set
            {
                if (SettingsContainer.ApplicationSettings.SetValue("Proxy/Port", value))
                {
                    RaisePropertyChanged(nameof(ProxyPort));
                }
            }
        }

        /// <summary>
        /// ProxyBypassLocalYes and ProxyBypassLocalNo are two opposite views of the single
        /// "Proxy/BypassLocal" setting; assigning false to ProxyBypassLocalNo stores true.
        /// </summary>
        public Boolean ProxyBypassLocalYes
        {
            get
            {
                return (this._ProxyBypassLocal);
            }
            set
            {
                this._ProxyBypassLocal = value;
            }
        }

        public Boolean ProxyBypassLocalNo
        {
            get
            {
                return (this._ProxyBypassLocal == false);
            }
            set
            {
                this._ProxyBypassLocal = (value == false);
            }
        }

        private Boolean _ProxyBypassLocal
        {
            get
            {
                // Defaults to true, so with nothing stored the Yes view reads true and the No view
                // false.
                return (SettingsContainer.ApplicationSettings.GetValue("Proxy/BypassLocal", true));
            }
            set
            {
                if (SettingsContainer.ApplicationSettings.SetValue("Proxy/BypassLocal", value))
                {
                    // Both views are notified because one stored value drives them.
                    RaisePropertyChanged(nameof(ProxyBypassLocalYes));
                    RaisePropertyChanged(nameof(ProxyBypassLocalNo));
                }
            }
        }

        #endregion

        #region Update

        public Boolean HaveUpdateService
        {
            get
            {
                // False until PageOpen locates a service, and again after PageClose.
                return (_appUpdateService != null);
            }
        }

        public Int32 UpdatePeriod
        {
            get
            {
                // Check period in days, defaulting to 7; the timer adds it to the last check time
                // to get NextUpdate.
                return (SettingsContainer.ApplicationSettings.GetValue("Application/Updates/CheckPeriod", 7));
            }
            set
            {
                if (SettingsContainer.ApplicationSettings.SetValue("Application/Updates/CheckPeriod", value))
                {
                    // Clearing the next check leaves NextUpdate null until the timer sees the
                    // service's state change again, since the tick only recomputes on such a
                    // change.
                    _updateNext = null;
                    RaisePropertyChanged(nameof(UpdatePeriod));
                    RaisePropertyChanged(nameof(NextUpdate));
                }
            }
        }

        public Boolean UpdateEnabled
        {
            get
            {
                return (SettingsContainer.ApplicationSettings.GetValue("Application/Updates/Enabled", true));
            }
            set
            {
                if (SettingsContainer.ApplicationSettings.SetValue("Application/Updates/Enabled", value))
                {
                    RaisePropertyChanged(nameof(UpdateEnabled));
                }
            }
        }

        public Boolean UpdateDownload
        {
            get
            {
                return (SettingsContainer.ApplicationSettings.GetValue("Application/Updates/Download", true));
            }
            set
            {
                if (SettingsContainer.ApplicationSettings.SetValue("Application/Updates/Download", value))
                {
                    RaisePropertyChanged(nameof(UpdateDownload));
                }
            }
        }

        public String UpdateStatus
        {
            get
            {
                return (_updateStateMessage);
            }
            set
            {
                // SetAndNotify raises the change for UpdateStatus; the timer assigns the status
                // through this setter.
                SetAndNotify(ref _updateStateMessage, value, nameof(UpdateStatus));
            }
        }

        public DateTime? NextUpdate
        {
            get
            {
                return (_updateNext);
            }
        }

        public RelayCommand CommandUpdateShow
        {
            get
            {
                // Created on first access and reused afterwards.
                return (_relayCmdUpdateShow
                        ?? (_relayCmdUpdateShow = new RelayCommand(ActionUpdateShow)));
            }
        }

        public RelayCommand CommandUpdateReset
        {
            get
            {
                return (_relayCmdUpdateReset
                        ?? (_relayCmdUpdateReset = new RelayCommand(ActionUpdateReset)));
            }
        }

        #endregion
        #endregion

        #region Protected Internal Methods / Operators

        protected internal override void PageOpen()
        {
            // When no update service is located the field stays null, so HaveUpdateService is
            // false and both update commands return at once.
            _appUpdateService = ApplicationInstance.Current.Services.TryLocate<IAppUpdateService>();

            _timerUpdate.Tick += _timerUpdate_Tick;
            _timerUpdate.Interval = TimeSpan.FromMilliseconds(150);
            _timerUpdate.IsEnabled = true;
        }

        protected internal override void PageClose()
        {
            // The timer is stopped before base.PageClose clears the settings container, because
            // the tick reads UpdatePeriod through that container.
            _timerUpdate.Tick -= _timerUpdate_Tick;
            _timerUpdate.IsEnabled = false;

            _appUpdateService = null;
            base.PageClose();
        }

        #endregion

        #region Private Methods / Operators

        private void ActionUpdateShow(Object objParam)
        {
            if (_appUpdateService == null)
            {
                return;
            }

            // Sends a MsgShowCheckVersion message through SendMessageBubbleOne, passing true;
            // nothing is sent without an update service.
            this.SendMessageBubbleOne(new WelmeLio.ApplicationCore.WPF.Areas.CheckVersion.Messages.MsgShowCheckVersion(), true);
        }

        private void ActionUpdateReset(Object objParam)
        {
            if (_appUpdateService == null)
            {
                return;
            }

            _appUpdateService.ResetUpdates();
        }

        private void _timerUpdate_Tick(Object sender, EventArgs e)
        {
            if (_appUpdateService == null)
            {
                return;
            }

            // Only a changed LastStateChange triggers a refresh, so most ticks cost a single
            // comparison.
            if (_appUpdateService.LastStateChange != _lastUpdateChange)
            {
                _lastUpdateChange = _appUpdateService.LastStateChange;
                _updateState = _appUpdateService.CurrentState;
                UpdateStatus = SharedStateHelper.GetStateMessage(_updateState);
                // The next check is the last check plus UpdatePeriod days; with the default of 7,
                // a last check at noon gives noon exactly a week later.
                _updateNext = _updateState.LastCheck + TimeSpan.FromDays(UpdatePeriod);
                RaisePropertyChanged(nameof(NextUpdate));
            }
        }
        #endregion
    }
}
