/*
 * Backs the General Settings options page: proxy and update-check options stored in
 * ApplicationSettings, plus a live status read from the application update service. PageOpen
 * locates IAppUpdateService and starts a 150 ms DispatcherTimer. On each tick the service's
 * LastStateChange is compared with the last one seen; when they differ, the state is copied, the
 * UpdateStatus text is rebuilt and the cached next-check date is invalidated. PageClose detaches
 * the tick handler, stops the timer and drops the service, after which the update commands do
 * nothing.
 */
using System;
using System.Text;
using System.Windows.Threading;
using DataEdit.WPFGUI.ViewWindow.Options.Interface;
using DataEdit.WPFGUI.ViewWindow.Options.Pages.Shared;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.ApplicationCore.WPF.UpdateManagment.Constant;
using WelmeLio.ApplicationCore.WPF.UpdateManagment.Model;
using WelmeLio.Core.Architecture.ZoneManager;

using WelmeLio.Core.MVVM.Helper;

namespace DataEdit.WPFGUI.ViewWindow.Options.Pages;

public class OptionPageGeneralModel : OptionPageBase
{
    #region Variables
    private IAppUpdateService? _appUpdateService;
    private UpdateShareStateModel? _updateState;
    /// <summary>
    /// Polls the update service while the page is open; as a DispatcherTimer it raises Tick on the
    /// dispatcher thread, so the notifications raised from the handler stay on the UI thread.
    /// </summary>
    private readonly DispatcherTimer _timerUpdate = new();
    /// <summary>
    /// MinValue makes the first tick after opening treat any recorded state change as new.
    /// </summary>
    private DateTime _lastUpdateChange = DateTime.MinValue;
    /// <summary>
    /// Cached next-check date; null means NextUpdate recomputes it on its next read.
    /// </summary>
    private DateTime? _updateNext;
    private RelayCommand? _relayCmdUpdateShow;
    private RelayCommand? _relayCmdUpdateReset;
    private string _updateStateMessage = string.Empty;
    #endregion

    public OptionPageGeneralModel(ISettingsContainer settingsContainer) : base(settingsContainer)
    {
    }

    public override string Title => "General Settings";

    protected internal override void PageOpen()
    {
        // The service lookup waits until the page opens, so the commands and the timer see null
        // until then.
        _appUpdateService = ZoneApplication.Current.Services.Locate<IAppUpdateService>();

        _timerUpdate.Tick += _timerUpdate_Tick;
        _timerUpdate.Interval = TimeSpan.FromMilliseconds(150);
        _timerUpdate.IsEnabled = true;
    }

    protected internal override void PageClose()
    {
        _timerUpdate.Tick -= _timerUpdate_Tick;
        _timerUpdate.IsEnabled = false;
        _appUpdateService = null;
        base.PageClose();
    }
        
    public bool UseProxy
    {
        get => SettingsContainer.ApplicationSettings.GetValue("Proxy/Enabled", false);
        set
        {
            if (SettingsContainer.ApplicationSettings.SetValue("Proxy/Enabled", value))
            {
                RaisePropertyChanged(nameof(UseProxy));
            }
        }
    }

    public string ProxyAddress
    {
        get => SettingsContainer.ApplicationSettings.GetValue("Proxy/Address", string.Empty);
        set
        {
            if (SettingsContainer.ApplicationSettings.SetValue("Proxy/Address", value))
            {
                RaisePropertyChanged(nameof(ProxyAddress));
            }
        }
    }

    public int ProxyPort
    {
        get => SettingsContainer.ApplicationSettings.GetValue("Proxy/Port", 8080);
        set
        {
            if (SettingsContainer.ApplicationSettings.SetValue("Proxy/Port", value))
            {
                RaisePropertyChanged(nameof(ProxyPort));
            }
        }
    }

    public int UpdatePeriod
    {
        get => SettingsContainer.ApplicationSettings.GetValue("Application/Updates/CheckPeriod", 7);
        set
        {
            if (SettingsContainer.ApplicationSettings.SetValue("Application/Updates/CheckPeriod", value))
            {
                // The period feeds NextUpdate, so the cached date is cleared and both properties
                // are notified.
                _updateNext = null;
                RaisePropertyChanged(nameof(UpdatePeriod));
                RaisePropertyChanged(nameof(NextUpdate));
            }
        }
    }

    public bool UpdateEnabled
    {
        get => SettingsContainer.ApplicationSettings.GetValue("Application/Updates/Enabled", true);
        set
        {
            if (SettingsContainer.ApplicationSettings.SetValue("Application/Updates/Enabled", value))
            {
                RaisePropertyChanged(nameof(UpdateEnabled));
            }
        }
    }

    public bool UpdateDownload
    {
        get => SettingsContainer.ApplicationSettings.GetValue("Application/Updates/Download", true);
        set
        {
            if (SettingsContainer.ApplicationSettings.SetValue("Application/Updates/Download", value))
            {
                RaisePropertyChanged(nameof(UpdateDownload));
            }
        }
    }

    /// <summary>
    /// Yes and No form an inverse pair over the private ProxyBypassLocal flag.
    /// </summary>
    public bool ProxyBypassLocalYes
    {
        get => ProxyBypassLocal;
        set => ProxyBypassLocal = value;
    }

    public bool ProxyBypassLocalNo
    {
        get => !ProxyBypassLocal;
        set => ProxyBypassLocal = !value;
    }

    public string UpdateStatus
    {
        get => _updateStateMessage;
        // SetAndNotify stores the text and raises change for UpdateStatus.
        set => this.SetAndNotify(ref _updateStateMessage, value, nameof(UpdateStatus));
    }

    public DateTime NextUpdate
    {
        get
        {
            // ReSharper disable once InvertIf
            if (!_updateNext.HasValue)
            {
                // When no last-check time is stored, the current time is used, so the next check
                // shows as one full period from now.
                var last =SettingsContainer.ApplicationSettings.GetValueDirect("Application/Updates/LastCheck", DateTime.Now);
                // The period is in days: a last check at noon on a Monday with the default of 7
                // gives noon the following Monday.
                _updateNext = last + TimeSpan.FromDays(UpdatePeriod);
            }

            return _updateNext.Value;
        }
    }

    #region Commands
    public RelayCommand CommandUpdateShow => 
        _relayCmdUpdateShow ??= new RelayCommand(ActionUpdateShow);

    private void ActionUpdateShow(object? objParam)
    {
        // With no service, because the page is not open or has been closed, the command does
        // nothing.
        if (_appUpdateService == null) return;

        _appUpdateService.ShowDialog();
    }

    public RelayCommand CommandUpdateReset =>
        _relayCmdUpdateReset ??= new RelayCommand(ActionUpdateReset);

    private void ActionUpdateReset(object? objParam)
    {
        if (_appUpdateService == null) return;

        _appUpdateService.ResetUpdates();
    }
    #endregion

    #region Private
    private bool ProxyBypassLocal
    {
        get => SettingsContainer.ApplicationSettings.GetValue("Proxy/BypassLocal", true);
        set
        {
            if (SettingsContainer.ApplicationSettings.SetValue("Proxy/BypassLocal", value))
            {
                RaisePropertyChanged(nameof(ProxyBypassLocalYes));
                RaisePropertyChanged(nameof(ProxyBypassLocalNo));
            }
        }
    }

    /// <summary>
    /// Builds the status text from the copied update state; any case that appends nothing,
    /// including a null state, ends as "None.".
    /// </summary>
    private string UpdateUpdateStatus()
    {
        var builder = new StringBuilder();

        // ReSharper disable once InvertIf
        if (_updateState != null)
        {
            switch (_updateState.ProcessState)
            {
            case UpdateProcessState.Starting:
                builder.Append("In progress.");
                break;
            case UpdateProcessState.Failed:
                builder.Append("Failed.");
                // An error message, when present, goes on its own line after "Failed.".
                if (!string.IsNullOrEmpty(_updateState.ErrorMessage))
                {
                    builder.AppendLine();
                    builder.Append(_updateState.ErrorMessage);
                }

                break;
            }

            // Availability text is added only for the Complete state; None and HighestVersion both
            // read as up to date.
            if (_updateState.ProcessState == UpdateProcessState.Complete)
            {
                switch (_updateState.UpdateState)
                {
                case UpdateState.None:
                case UpdateState.HighestVersion:
                    builder.Append("Up to date.");
                    break;
                case UpdateState.NewVersion:
                    builder.Append("Version ");
                    builder.Append(_updateState.NewVersion);
                    builder.Append(" is available.");
                    break;
                case UpdateState.NewVersionDownloading:
                    builder.Append("Version ");
                    builder.Append(_updateState.NewVersion);
                    builder.Append(" is downloaded.");
                    break;
                }
            }
        }

        if (builder.Length == 0)
        {
            builder.Append("None.");
        }

        return builder.ToString();
    }

    #endregion

    #region Event Calls

    private void _timerUpdate_Tick(object? sender, EventArgs e)
    {
        if (_appUpdateService == null) return;

        // ReSharper disable once InvertIf
        if (_appUpdateService.LastStateChange != _lastUpdateChange)
        {
            _lastUpdateChange = _appUpdateService.LastStateChange;
            _updateState = _appUpdateService.UpdateState;
            UpdateStatus = UpdateUpdateStatus();
            // The cached date is dropped so that NextUpdate reads the last-check time again on its
            // next access.
            _updateNext = null;
            RaisePropertyChanged(nameof(NextUpdate));
        }
    }

    #endregion

}
