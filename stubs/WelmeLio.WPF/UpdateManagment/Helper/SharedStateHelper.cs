// Replacement for the framework's update-state wording (WelmeLio.ApplicationCore.WPF); called members only.
using WelmeLio.ApplicationCore.WPF.UpdateManagment.Constant;
using WelmeLio.ApplicationCore.WPF.UpdateManagment.Model;

namespace WelmeLio.ApplicationCore.WPF.UpdateManagment.Helper
{
    /// <summary>Words an update check's state for the user.</summary>
    public static class SharedStateHelper
    {
        public static string GetStateMessage(UpdateShareStateModel state, string productName = null)
        {
            if (state == null)
            {
                return string.Empty;
            }

            var product = string.IsNullOrEmpty(productName) ? "The program" : productName;
            switch (state.ProcessState)
            {
                case UpdateProcessState.Starting:
                case UpdateProcessState.Progress:
                    return "Checking for updates...";
                case UpdateProcessState.Error:
                case UpdateProcessState.Failed:
                    return string.IsNullOrEmpty(state.ErrorMessage) ? "The update check failed." : state.ErrorMessage;
            }

            switch (state.UpdateState)
            {
                case UpdateState.Available:
                case UpdateState.NewVersion:
                case UpdateState.UpdateAvailable:
                    return "Version " + state.NewVersion + " is available.";
                case UpdateState.Downloaded:
                case UpdateState.UpdateReady:
                    return "Version " + state.NewVersion + " is ready to install.";
                case UpdateState.NewVersionDownloading:
                case UpdateState.DownloadingUpdate:
                case UpdateState.DownloadingUpdateList:
                    return "Downloading the update...";
                case UpdateState.Current:
                case UpdateState.HighestVersion:
                    return product + " is up to date.";
                default:
                    return "No update check has been made.";
            }
        }
    }
}
