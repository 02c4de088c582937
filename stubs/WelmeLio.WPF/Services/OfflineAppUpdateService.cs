// Plain stand-in for the framework's update service (WelmeLio.ApplicationCore.WPF): there is no update server
// here, so a check completes at once and finds the program current; nothing is downloaded or installed.
using System;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.ApplicationCore.WPF.UpdateManagment.Constant;
using WelmeLio.ApplicationCore.WPF.UpdateManagment.Model;

namespace WelmeLio.ApplicationCore.WPF.Services
{
    /// <summary>The update service a program gets when it registers none of its own: it never finds an update.</summary>
    public class OfflineAppUpdateService : IAppUpdateService
    {
        private UpdateShareStateModel _updateState = new UpdateShareStateModel();
        private DateTime _lastStateChange = DateTime.MinValue;

        public UpdateShareStateModel UpdateState => _updateState;

        public DateTime LastStateChange => _lastStateChange;

        /// <summary>Nothing is ever downloaded, so nothing is installed on close.</summary>
        public bool InstallOnClose { get; set; }

        public bool ShouldShowUpdate()
        {
            return false;
        }

        public bool HaveUpdate()
        {
            return false;
        }

        public void PauseUpdate()
        {
        }

        public void ResetUpdates()
        {
            _updateState = new UpdateShareStateModel();
            _lastStateChange = DateTime.Now;
        }

        public void StartCheck(bool showResult)
        {
            _updateState = new UpdateShareStateModel
            {
                ProcessState = UpdateProcessState.Complete,
                UpdateState = WelmeLio.ApplicationCore.WPF.UpdateManagment.Constant.UpdateState.Current
            };
            _lastStateChange = DateTime.Now;
        }

        public void ShowDialog()
        {
            StartCheck(true);
        }
    }
}
