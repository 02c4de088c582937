/*
 * Keeps the two observable lists behind the main window's notification area: transient messages
 * and wrappers around task trackers. Items are added through the exposed collections, and the
 * purge methods remove expired or finished entries. PurgeOldTasks also asks each kept tracker to
 * refresh its bound properties.
 */
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Common;
using System.Collections.ObjectModel;

namespace DataEdit.WPFGUI.ViewWindow.Main.Notification.Model
{
	public class NotificationCollection : NotificationObject
	{
		private readonly ObservableCollection<NotificationMessage> _messageCollection = new ObservableCollection<NotificationMessage>();
		private readonly ObservableCollection<NotificationTracker> _trackerCollection = new ObservableCollection<NotificationTracker>();

		public ObservableCollection<NotificationMessage> Messages
		{
			get
			{
				return this._messageCollection;
			}
		}

		public ObservableCollection<NotificationTracker> Trackers
		{
			get
			{
				return this._trackerCollection;
			}
		}

		public bool HaveTasks
		{
			get
			{
				if (_trackerCollection.Count > 0)
				{
					return true;
				}

				return false;
			}
		}

		public bool ShowNotifications
		{
			get
			{
				if (_trackerCollection.Count > 0)
				{
					return true;
				}

				if (_messageCollection.Count > 0)
				{
					return true;
				}

				return false;
			}
		}

		internal NotificationCollection()
		{ }

		/// <summary>
		/// Ages are in milliseconds because ShouldPurge compares them with each message's age; that
		/// call also hides the message. The index only advances past kept items.
		/// </summary>
		public void PurgeOldMessages(int normalAge, int warningAge)
		{
			int intIndex = 0;

			while (intIndex < _messageCollection.Count)
			{
				if (_messageCollection[intIndex].ShouldPurge(normalAge, warningAge))
				{
					_messageCollection.RemoveAt(intIndex);
				}
				else
				{
					intIndex++;
				}
			}
		}

		/// <summary>
		/// A null or empty tag removes nothing, so untagged messages are never matched; the
		/// comparison is ordinal and case-sensitive.
		/// </summary>
		public void RemoveMessageTags(string uniqueTag)
		{
			if (string.IsNullOrEmpty(uniqueTag))
			{
				return;
			}

			int intIndex = 0;

			while (intIndex < _messageCollection.Count)
			{
				if (string.Equals(_messageCollection[intIndex].UniqueTag, uniqueTag))
				{
					_messageCollection.RemoveAt(intIndex);
				}
				else
				{
					intIndex++;
				}
			}
		}

		/// <summary>
		/// A tracker is dropped when cancelled, or when completed and either successful or older
		/// than intOldAge, so a completed failure stays until it ages out. Kept trackers get
		/// CheckChanged so their progress bindings update.
		/// </summary>
		public void PurgeOldTasks(int intOldAge)
		{
			int intIndex = 0;

			while (intIndex < _trackerCollection.Count)
			{
				ITracker tModel = _trackerCollection[intIndex].Tracker;

				if (tModel.IsCancelled() ||
					(tModel.IsCompleted() && (tModel.IsSucessful() || tModel.Age > intOldAge)))
				{
					_trackerCollection.RemoveAt(intIndex);
				}
				else
				{
					_trackerCollection[intIndex].CheckChanged();
					intIndex++;
				}
			}
		}
	}
}
