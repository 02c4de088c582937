/*
 * Wraps a task tracker for binding, exposing its status, message and progress. Updates come by
 * polling: CheckChanged compares the tracker's LastChange stamp with the last one seen and, when
 * it differs, raises change notifications for all five derived properties.
 */
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Common;
using System;

namespace DataEdit.WPFGUI.ViewWindow.Main.Notification.Model
{
	public class NotificationTracker : NotificationObject
	{
		private readonly ITracker _trackerWrapped;

		private DateTime? _dtLastChange;

		public ITracker Tracker
		{
			get
			{
				return _trackerWrapped;
			}
		}

		public ActionState.Status Status
		{
			get
			{
				return _trackerWrapped.Status;
			}
		}

		public string Message
		{
			get
			{
				return _trackerWrapped.GetStatusMessage();
			}
		}

		/// <summary>
		/// Reports 0 whenever progress is hidden, as TaskSize also does.
		/// </summary>
		public int TaskPosition
		{
			get
			{
				if (ProgressVisible == false)
				{
					return 0;
				}

				return _trackerWrapped.TaskPosition;
			}
		}

		public int TaskSize
		{
			get
			{
				if (ProgressVisible == false)
				{
					return 0;
				}

				return _trackerWrapped.TaskSize;
			}
		}

		/// <summary>
		/// The bar shows only while the tracker is active, its size is positive and its position is
		/// not past the size: position 7 of size 5 hides it.
		/// </summary>
		public bool ProgressVisible
		{
			get
			{
				return _trackerWrapped.IsActive() && _trackerWrapped.TaskSize > 0 && !(_trackerWrapped.TaskPosition > _trackerWrapped.TaskSize);
			}
		}

		internal NotificationTracker(ITracker tModel)
		{
			_trackerWrapped = tModel;
			// Taking the stamp here means the first CheckChanged only fires after a later change.
			_dtLastChange = _trackerWrapped.LastChange;
		}

		internal bool CheckChanged()
		{
			if (_dtLastChange != _trackerWrapped.LastChange)
			{
				_dtLastChange = _trackerWrapped.LastChange;
				RaisePropertyChanged("Status");
				RaisePropertyChanged("Message");
				RaisePropertyChanged("ProgressVisible");
				RaisePropertyChanged("TaskPosition");
				RaisePropertyChanged("TaskSize");

				return true;
			}

			return false;
		}
	}
}
