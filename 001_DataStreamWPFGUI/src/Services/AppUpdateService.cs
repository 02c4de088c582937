using System;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.ApplicationCore.WPF.UpdateManagment.Constant;
using UpdateResult = WelmeLio.ApplicationCore.WPF.UpdateManagment.Constant.UpdateState;
using WelmeLio.ApplicationCore.WPF.UpdateManagment.Model;
using WelmeLio.ApplicationCore.Boot.Interfaces;

namespace DataStream.WPFGUI.Services
{
    /// <summary>
    /// Stand-in for the online update check: there is no update server here, so every check
    /// completes at once and finds the application current.
    /// </summary>
    public class AppUpdateService : IAppUpdateService, IService
    {
        private UpdateShareStateModel _updateState = new UpdateShareStateModel();
        private DateTime _lastStateChange = DateTime.MinValue;
        private bool _paused;

        public UpdateShareStateModel UpdateState => _updateState;

        public DateTime LastStateChange => _lastStateChange;

        /// <summary>
        /// Nothing is ever downloaded, so there is nothing to install on close.
        /// </summary>
        public bool InstallOnClose { get; set; }

        public bool ShouldShowUpdate()
        {
            return !_paused;
        }

        public bool HaveUpdate()
        {
            return _updateState.ProcessState == UpdateProcessState.Complete &&
                   (_updateState.UpdateState == UpdateResult.Available || _updateState.UpdateState == UpdateResult.Downloaded);
        }

        public void PauseUpdate()
        {
            _paused = true;
        }

        public void ResetUpdates()
        {
            _paused = false;
            _updateState = new UpdateShareStateModel();
            _lastStateChange = DateTime.Now;
        }

        /// <summary>
        /// Completes the check at once: no update is found.
        /// </summary>
        public void StartCheck(bool showResult)
        {
            _updateState = new UpdateShareStateModel
            {
                ProcessState = UpdateProcessState.Complete,
                UpdateState = UpdateResult.Current,
            };
            _lastStateChange = DateTime.Now;
        }

        /// <summary>
        /// There is no update dialog without an update server; the check runs and finds none.
        /// </summary>
        public void ShowDialog()
        {
            StartCheck(true);
        }
    }
}
