/*
 * Wraps an ITracker for binding. Each property reads through to the tracker whenever it is
 * fetched. CheckChanged compares the tracker's LastChange with the value it saw last, and only
 * when they differ does it record the new value and raise change notifications for all five
 * displayed properties.
 */
using static WelmeLio.Core.Architecture.AsyncWorker.ActionState;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Common;
using System;

namespace DataTools.WPFGUI.WindowView.Main.Notification.Model
{
    public class NotificationTracker : NotificationObject
    {
        #region Constructors

        internal NotificationTracker(ITracker tModel)
        {
            _trackerWrapped = tModel;
            // Seeded at construction, so the first CheckChanged raises nothing unless the tracker
            // has changed since then.
            _dtLastChange = _trackerWrapped.LastChange;
        }

        #endregion
        #region Properties

        public ITracker Tracker => _trackerWrapped;
        
        public Status Status => _trackerWrapped.Status;

        public string Message => _trackerWrapped.GetStatusMessage();

        public int TaskPosition => ProgressVisible == true ? _trackerWrapped.TaskPosition : 0;

        public int TaskSize => ProgressVisible == true ? _trackerWrapped.TaskSize : 0;

        /// <summary>
        /// Progress shows only for an active tracker with a positive size and a position not past
        /// that size. For example, position 12 of size 10 hides the bar, and TaskPosition and
        /// TaskSize then both report 0.
        /// </summary>
        public bool ProgressVisible => (_trackerWrapped.IsActive() == true && _trackerWrapped.TaskSize > 0 && _trackerWrapped.TaskPosition <= _trackerWrapped.TaskSize);

        #endregion
        #region Methods

        /// <summary>
        /// Returns whether notifications were raised, so a caller can tell that something changed.
        /// </summary>
        internal bool CheckChanged()
        {
            if (_dtLastChange != _trackerWrapped.LastChange)
            {
                _dtLastChange = _trackerWrapped.LastChange;

                RaisePropertyChanged(nameof(Status));
                RaisePropertyChanged(nameof(Message));
                RaisePropertyChanged(nameof(ProgressVisible));
                RaisePropertyChanged(nameof(TaskPosition));
                RaisePropertyChanged(nameof(TaskSize));

                return true;
            }
            else
                return false;
        }

        #endregion
        #region Member Variables

        private readonly ITracker _trackerWrapped;
        private Nullable<DateTime> _dtLastChange;

        #endregion
    }
}
