/*
 * Holds the live notification state: a list of messages and a list of wrapped progress trackers,
 * both observable for binding. Messages are pruned by age or by tag, and trackers by their
 * outcome. During that pass, each surviving tracker wrapper is asked to raise change notifications
 * if its tracker has moved on, so repeated calls to PurgeOldTasks also keep the displayed progress
 * current.
 */
using System.Collections.ObjectModel;
using System.Linq;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Common;

namespace DataTools.WPFGUI.WindowView.Main.Notification.Model
{
    public class NotificationCollection : NotificationObject
    {
        #region Constructors

        internal NotificationCollection()
        {
        }

        #endregion
        #region Properties

        public ObservableCollection<NotificationMessage> Messages => _messageCollection;
        public ObservableCollection<NotificationTracker> Trackers => _trackerCollection;
        public bool HaveTasks => _trackerCollection.Count > 0 ;

        /// <summary>
        /// True while either list has an entry, so the notification area stays open for running
        /// tasks even when there are no messages.
        /// </summary>
        public bool ShowNotifications
        {
            get
            {
                if (_trackerCollection.Count > 0)
                    return true;
                else if (_messageCollection.Count > 0)
                    return true;
                else
                    return false;
            }
        }
        #endregion

        #region Log Handling

        /// <summary>
        /// The ages are in milliseconds, because ShouldPurge compares them with each message's
        /// AgeMillSeconds. Warnings and errors use warningAge, and other levels use normalAge.
        /// </summary>
        public void PurgeOldMessages(int normalAge, int warningAge)
        {
            int index = 0;

            // The index only advances when nothing is removed, because RemoveAt shifts the later
            // items down into the current slot.
            while (index < _messageCollection.Count)
            {
                // ShouldPurge also marks the message invisible when it is too old, and that state
                // stays on the message.
                if (_messageCollection[index].ShouldPurge(normalAge, warningAge) == true)
                    _messageCollection.RemoveAt(index);
                else
                    index++;
            }
        }

        public void RemoveMessageTags(string uniqueTag)
        {
            // A null or empty tag removes nothing, so messages created without a tag are never
            // matched here.
            if (string.IsNullOrEmpty(uniqueTag) == true)
                return;

            int index = 0;

            while (index < _messageCollection.Count)
            {
                if (string.Equals(_messageCollection[index].UniqueTag, uniqueTag))
                    _messageCollection.RemoveAt(index);
                else
                    index++;
            }
        }

        #endregion
        #region Tracker Handling

        /// <summary>
        /// Cancelled trackers are always removed. Completed trackers are removed at once if they
        /// succeeded, or once their Age exceeds intOldAge if they did not. Trackers still running
        /// are kept.
        /// </summary>
        public void PurgeOldTasks(int intOldAge)
        {
            int index = 0;

            while (index < _trackerCollection.Count)
            {
                ITracker tracker = _trackerCollection[index].Tracker;

                // Example: a completed, failed tracker with Age 5 and intOldAge 10 is kept so its
                // outcome stays visible, and it is removed once its Age reaches 11.
                if (tracker.IsCancelled() == true || (tracker.IsCompleted() == true && (tracker.IsSucessful() == true || tracker.Age > intOldAge)))
                    _trackerCollection.RemoveAt(index);
                else
                {
                    // Only kept trackers are refreshed. CheckChanged raises notifications just
                    // when the tracker's LastChange differs from the last value seen.
                    _trackerCollection[index].CheckChanged();
                    index++;
                }
            }
        }

        #endregion
        #region Member Variables


        private readonly ObservableCollection<NotificationMessage> _messageCollection = new ObservableCollection<NotificationMessage>();
        private readonly ObservableCollection<NotificationTracker> _trackerCollection = new ObservableCollection<NotificationTracker>();

        #endregion
    }
}
