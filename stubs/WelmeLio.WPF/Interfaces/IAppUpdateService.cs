// Replacement for the framework's update-check service contract (WelmeLio.ApplicationCore.WPF); called members only.
using System;
using WelmeLio.ApplicationCore.WPF.UpdateManagment.Model;

namespace WelmeLio.ApplicationCore.WPF.Interfaces
{
    /// <summary>
    /// Checks for a newer version of the program and reports the state of the last check.
    /// </summary>
    public interface IAppUpdateService
    {
        /// <summary>The state of the last check.</summary>
        UpdateShareStateModel UpdateState { get; }

        /// <summary>When the state last changed, so pollers can tell a new state.</summary>
        DateTime LastStateChange { get; }

        /// <summary>Install a downloaded update when the program closes.</summary>
        bool InstallOnClose { get; set; }

        bool ShouldShowUpdate();

        bool HaveUpdate();

        void PauseUpdate();

        void ResetUpdates();

        void StartCheck(bool showResult);

        /// <summary>Starts a check without showing its result.</summary>
        void StartCheck() => StartCheck(false);

        void ShowDialog();

        /// <summary>The state of the last check (the same state as UpdateState).</summary>
        UpdateShareStateModel CurrentState => UpdateState;

        /// <summary>Shows what the last check found.</summary>
        void ShowUpdate() => ShowDialog();
    }
}
