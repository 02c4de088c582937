// Replacement for the framework's update-check progress states (WelmeLio.ApplicationCore.WPF); called members only.
namespace WelmeLio.ApplicationCore.WPF.UpdateManagment.Constant
{
    /// <summary>Where an update check is.</summary>
    public enum UpdateProcessState
    {
        None,
        Progress,
        Error,
        Complete,
        Starting,
        Failed,
    }
}
