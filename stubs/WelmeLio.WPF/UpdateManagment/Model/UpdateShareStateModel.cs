// Replacement for the framework's shared update-check state (WelmeLio.ApplicationCore.WPF); called members only.
using System;
using WelmeLio.ApplicationCore.WPF.UpdateManagment.Constant;

namespace WelmeLio.ApplicationCore.WPF.UpdateManagment.Model
{
    /// <summary>
    /// The state of an update check as the update service shares it with the windows.
    /// </summary>
    public class UpdateShareStateModel
    {
        public UpdateProcessState ProcessState { get; set; }

        public UpdateState UpdateState { get; set; }

        public string NewVersion { get; set; } = string.Empty;

        public string ErrorMessage { get; set; } = string.Empty;

        /// <summary>When the last check ran (MinValue: never).</summary>
        public DateTime LastCheck { get; set; } = DateTime.MinValue;
    }
}
