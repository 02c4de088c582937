/*
 * Keeps a bounded history of notification messages and raises HaveMessages on every collection
 * change, before the base notification, so bindings to it follow additions and removals.
 */
using WelmeLio.Core.MVVM.ViewModel;
using System.Collections.Specialized;

namespace DataEdit.WPFGUI.ViewWindow.Main.Notification.Model
{
	public class NotificationHistory : BoundCollection<NotificationMessage>
	{
		/// <summary>
		/// Upper bound applied by PargeExtra; the collection can grow past it until that method is
		/// called.
		/// </summary>
		private readonly int _maxCapacity = 20;

		public bool HaveMessages
		{
			get
			{
				if (base.Count > 0)
				{
					return true;
				}

				return false;
			}
		}

		internal NotificationHistory()
		{ }

		/// <summary>
		/// Trims from the end: with 23 items the last item is removed three times, leaving 20.
		/// </summary>
		public void PargeExtra()
		{
			while (base.Count > _maxCapacity)
			{
				RemoveAt(base.Count - 1);
			}
		}

		protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction)
		{
			RaisePropertyChanged(nameof(HaveMessages));
			base.OnCollectionChanged(changeAction);
		}

		protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction, NotificationMessage value, int intIndex)
		{
			RaisePropertyChanged(nameof(HaveMessages));
			base.OnCollectionChanged(changeAction, value, intIndex);
		}

		protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction, NotificationMessage value, NotificationMessage oldValue, int intIndex)
		{
			RaisePropertyChanged(nameof(HaveMessages));
			base.OnCollectionChanged(changeAction, value, oldValue, intIndex);
		}

		protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction, NotificationMessage value, int intIndex, int oldIndex)
		{
			RaisePropertyChanged(nameof(HaveMessages));
			base.OnCollectionChanged(changeAction, value, intIndex, oldIndex);
		}
	}
}
