// Replacement for the framework's progress monitor contract (WelmeLio.Core); called members only.
using System;

namespace WelmeLio.Core.Architecture.Interface
{
    /// <summary>
    /// What running work sees of its tracker: whether it should go on, and where to report
    /// progress and messages.
    /// </summary>
    public interface IMonitor
    {
        /// <summary>False once the work has been cancelled.</summary>
        Boolean Running { get; }

        void Initialise(Int32 taskSize);

        void Initialise(String message, Int32 taskSize);

        /// <summary>Starts a step of unknown size with this message.</summary>
        void Initialise(String message);

        void UpdateProgress(Int32 taskPosition);

        void UpdateMessage(String message);

        void SetMessageTemplate(String messageTemplate);

        ITracker ResolveTracker();
    }
}
