// Replacement for the framework's update-check results (WelmeLio.ApplicationCore.WPF); called members only.
namespace WelmeLio.ApplicationCore.WPF.UpdateManagment.Constant
{
    /// <summary>What a completed update check found.</summary>
    public enum UpdateState
    {
        Invalid,
        Current,
        Skipped,
        Available,
        Downloaded,
        None,
        HighestVersion,
        NewVersion,
        NewVersionDownloading,
        DownloadingUpdateList,
        DownloadingUpdate,
        UpdateAvailable,
        UpdateReady,
    }
}
