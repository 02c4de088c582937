/*
 * View model for the network options page: proxy and update preferences are read and written
 * through the application settings, and PropertyChanged is raised only when a write is reported as
 * a change. While the page is open, a DispatcherTimer polls the located update service; when the
 * service's LastStateChange timestamp moves, the model copies its state, rebuilds the status text
 * and recomputes the next check time. The update commands and polling do nothing until PageOpen
 * has located the service, and they stop again after PageClose clears it. The bypass-local choice
 * is shown as two complementary booleans over one stored flag.
 */
using DataStream.WPFGUI.WindowView.Options.Pages.Shared;
using WelmeLio.ApplicationCore.WPF.UpdateManagment.Model;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.Common;
using WelmeLio.Core.WPFGUI.SettingsSpecialised;
using DataStream.WPFGUI.WindowView;
using WelmeLio.ApplicationCore.WPF.UpdateManagment.Constant;
using System;
using System.Linq;
using System.Text;
using System.Windows.Threading;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using DataStream.WPFGUI.WindowView.Options.Interface;

namespace DataStream.WPFGUI.WindowView.Options.Pages
{
    public class OptionPageNetworkModel : OptionPageBase
    {
        /// <summary>
        /// One timer lives for the whole model; PageOpen adds its Tick handler and PageClose
        /// removes it, so each open must be paired with one close or the handler runs more than
        /// once per tick.
        /// </summary>
        private readonly DispatcherTimer _timerUpdate =new DispatcherTimer();
        
        /// <summary>
        /// Starts at DateTime.MinValue, so the first tick picks up the service's state unless its
        /// timestamp is also MinValue.
        /// </summary>
        private DateTime _lastUpdateChange = DateTime.MinValue;
        private IAppUpdateService _appUpdateService;
        private UpdateShareStateModel _updateState;
        private string _updateStateMessage = string.Empty;
        /// <summary>
        /// Null means NextUpdate must be recomputed on its next read; it is cleared when the period
        /// changes and whenever the update state moves.
        /// </summary>
        private DateTime? _updateNext;
        private RelayCommand _relayCmdUpdateShow;
        private RelayCommand _relayCmdUpdateReset;


        public OptionPageNetworkModel( ISettingsContainer settingsContainer )
            :base( settingsContainer )
        {
        }

        public override string Title => "Network Settings";


        protected internal override void PageOpen()
        {
            // The service is located again on each open, because PageClose drops the reference.
            _appUpdateService = ZoneApplication.Current.Services.Locate<IAppUpdateService>();
            _timerUpdate.Tick += _timerUpdate_Tick;
            // Polls every 150 ms; DispatcherTimer ticks on the dispatcher thread, so the handler
            // can raise property changes for bindings directly.
            _timerUpdate.Interval = TimeSpan.FromMilliseconds(150);
            _timerUpdate.IsEnabled = true;
        }



        protected internal override void PageClose()
        {
            _timerUpdate.Tick -= _timerUpdate_Tick;
            _timerUpdate.IsEnabled = false;
            // With the reference cleared, both commands and the tick handler return without doing
            // anything.
            _appUpdateService = null;
            base.PageClose();
        }

        public bool UseProxy
        {
            get
            {
                return SettingsContainer.ApplicationSettings.GetValue("Proxy/Enabled", false);
            }
            set
            {
                if( SettingsContainer.ApplicationSettings.SetValue("Proxy/Enabled", value) )
                {
                    RaisePropertyChanged("UseProxy");
                }
            }
        }

        public string ProxyAddress
        {
            get
            {
                return SettingsContainer.ApplicationSettings.GetValue("Proxy/Address", string.Empty);
            }
            set
            {
                if( SettingsContainer.ApplicationSettings.SetValue("Proxy/Address", value) )
                {
                    RaisePropertyChanged("ProxyAddress");
                }
            }
        }

        public int ProxyPort
        {
            get
            {
                // Defaults to port 8080; the setter does no range check.
                return SettingsContainer.ApplicationSettings.GetValue("Proxy/Port", 8080);
            }
            set
            {
                if( SettingsContainer.ApplicationSettings.SetValue("Proxy/Port", value) )
                {
                    RaisePropertyChanged("ProxyPort");
                }
            }
        }

        /// <summary>
        /// ProxyBypassLocalYes and ProxyBypassLocalNo are two views of one stored flag: setting
        /// ProxyBypassLocalNo to true stores false, and ProxyBypassLocalYes then reads false.
        /// </summary>
        public bool ProxyBypassLocalYes
        {
            get
            {
                return _ProxyBypassLocal;
            }
            set
            {
                _ProxyBypassLocal = value;
            }
        }

        public bool ProxyBypassLocalNo
        {
            get
            {
                return( !_ProxyBypassLocal );
            }
            set
            {
                _ProxyBypassLocal = !( value );
            }
        }

        /// <summary>
        /// A private property, not a field: each read and write goes through the
        /// "Proxy/BypassLocal" setting, which defaults to true, and a reported change notifies both
        /// public views so each refreshes.
        /// </summary>
        private bool _ProxyBypassLocal
        {
            get
            {
                return SettingsContainer.ApplicationSettings.GetValue("Proxy/BypassLocal", true);
            }
            set
            {
                if( SettingsContainer.ApplicationSettings.SetValue("Proxy/BypassLocal", value) )
                {
                    RaisePropertyChanged("ProxyBypassLocalYes");
                    RaisePropertyChanged("ProxyBypassLocalNo");
                }
            }
        }

        public int UpdatePeriod
        {
            get
            {
                // The check period is a number of days, defaulting to 7, and NextUpdate adds it to
                // the last check time.
                return SettingsContainer.ApplicationSettings.GetValue("Application/Updates/CheckPeriod", 7);
            }
            set
            {
                if( SettingsContainer.ApplicationSettings.SetValue("Application/Updates/CheckPeriod", value) )
                {
                    // Clearing the cached time makes the next NextUpdate read apply the new
                    // period.
                    _updateNext = null;
                    RaisePropertyChanged("UpdatePeriod");
                    RaisePropertyChanged("NextUpdate");
                }
            }
        }

        public bool UpdateEnabled
        {
            get
            {
                return SettingsContainer.ApplicationSettings.GetValue("Application/Updates/Enabled", true);
            }
            set
            {
                if( SettingsContainer.ApplicationSettings.SetValue("Application/Updates/Enabled", value) )
                {
                    RaisePropertyChanged("UpdateEnabled");
                }
            }
        }

        public bool UpdateDownload
        {
            get
            {
                return SettingsContainer.ApplicationSettings.GetValue("Application/Updates/Download", true);
            }
            set
            {
                if( SettingsContainer.ApplicationSettings.SetValue("Application/Updates/Download", value) )
                {
                    RaisePropertyChanged("UpdateDownload");
                }
            }
        }

        public string UpdateStatus
        {
            get
            {
                return _updateStateMessage;
            }
            set
            {
                SetAndNotify( ref _updateStateMessage, value, "UpdateStatus" );
            }
        }

        public DateTime NextUpdate
        {
            get
            {
                if( !_updateNext.HasValue )
                {
                    // Reads the last check time through GetValueDirect, which in OptionCache skips
                    // the internal cache, and falls back on DateTime.Now when none is stored, so
                    // with no recorded check the result is now plus the period.
                    DateTime timeCheck = SettingsContainer.ApplicationSettings.GetValueDirect("Application/Updates/LastCheck", DateTime.Now);
                    // For example, a last check three days ago with a period of 7 gives a time
                    // four days from now, and that value is kept until _updateNext is cleared.
                    _updateNext = timeCheck + TimeSpan.FromDays(UpdatePeriod);
                }
                return _updateNext.Value;
            }
        }

        public RelayCommand CommandUpdateShow
        {
            get
            {
                // Each command is created on first access and then reused, so bindings always
                // receive the same instance.
                return _relayCmdUpdateShow ?? ( _relayCmdUpdateShow = new RelayCommand( ActionUpdateShow ) );
            }
        }
        public RelayCommand CommandUpdateReset
        {
            get
            {
                return _relayCmdUpdateReset ?? ( _relayCmdUpdateReset = new RelayCommand( ActionUpdateReset ) );
            }
        }

        #region Private

        private void ActionUpdateShow( object objParam )
        {
            // The service is null before PageOpen and after PageClose, so the command does nothing
            // then.
            if( _appUpdateService == null )
            {
                return;
            }
            _appUpdateService.ShowDialog();
        }

        private void ActionUpdateReset( object objParam )
        {
            if( _appUpdateService == null )
            {
                return;
            }
            _appUpdateService.ResetUpdates();
        }

        private void _timerUpdate_Tick( object sender, EventArgs e )
        {
            if( _appUpdateService == null )
            {
                return;
            }

            // Work is done only when the service's timestamp differs from the last one seen, so
            // unchanged ticks cost one comparison.
            if( _appUpdateService.LastStateChange != _lastUpdateChange )
            {
                _lastUpdateChange = _appUpdateService.LastStateChange;
                _updateState = _appUpdateService.UpdateState;
                // Assigning through UpdateStatus lets SetAndNotify raise the change for the status
                // text.
                UpdateStatus = UpdateUpdateStatus();

                // Clearing the cached time makes NextUpdate reread the stored last check time on
                // its next read.
                _updateNext = null;
                RaisePropertyChanged( "NextUpdate" );
            }
        }

        /// <summary>
        /// Builds the status text from the process state and, once Complete, from the update state.
        /// Error adds any error message on its own line, and Invalid reads as up to date. If nothing
        /// was appended (null state, or a state not listed), the text is "None.".
        /// </summary>
        private string UpdateUpdateStatus()
        {
            // For example, Error with the message "timeout" yields "Failed." and then "timeout" on
            // the next line, while Complete with Available yields "Version " followed by
            // NewVersion and " is available.".
            StringBuilder strBld = new StringBuilder();
            if( _updateState != null )
            {
                switch( _updateState.ProcessState )
                {
                    case UpdateProcessState.Progress:
                        {
                            strBld.Append( "In progress." );
                        }
                        break;

                    case UpdateProcessState.Error:
                        {
                            strBld.Append( "Failed." );
                            if( !string.IsNullOrEmpty( _updateState.ErrorMessage ) )
                            {
                                strBld.AppendLine();
                                strBld.Append( _updateState.ErrorMessage );
                            }
                        }
                        break;
                }

                // This second step is separate from the switch above, which has no Complete case,
                // so for a completed check only the update-state text is appended.
                if( _updateState.ProcessState == UpdateProcessState.Complete )
                {
                    switch( _updateState.UpdateState )
                    {
                        case UpdateState.Current:
                        case UpdateState.Invalid:
                            strBld.Append( "Up to date." );
                            break;

                        case UpdateState.Available:
                            strBld.Append( "Version " );
                            strBld.Append( _updateState.NewVersion );
                            strBld.Append( " is available." );
                            break;

                        case UpdateState.Downloaded:
                            strBld.Append( "Version " );
                            strBld.Append( _updateState.NewVersion );
                            strBld.Append( " is downloaded." );
                            break;

                        default:
                            break;
                    }

                }
            }

            if( strBld.Length == 0 )
            {
                strBld.Append( "None." );
            }

            return strBld.ToString();
        }
        #endregion

    }
}
