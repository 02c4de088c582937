/*
 * Keeps past notification messages in a BoundCollection that PargeExtra trims to at most 20. Every
 * kind of collection change first raises HaveMessages and then the base notification, so bindings
 * to the empty or non-empty state follow the contents.
 */
using System.Collections.Specialized;
using WelmeLio.Core.MVVM.ViewModel;

namespace DataTools.WPFGUI.WindowView.Main.Notification.Model
{
    public class NotificationHistory : BoundCollection<NotificationMessage>
    {
        #region Constructors

        internal NotificationHistory()
        {
        }

        #endregion
        #region Properties

        // Since it's a bound collection, by default we dont get notified about a property change
        public bool HaveMessages => Count > 0;

        #endregion
        #region Methods

        /// <summary>
        /// Trims from the highest index down. For example, 23 items become indices 0 to 19 after
        /// removing 22, 21 and 20. The cap is only enforced when this method is called.
        /// </summary>
        public void PargeExtra()
        {
            while (Count > _maxCapacity)
                RemoveAt(Count - 1);
        }

        #endregion
        #region Protected Methods

        protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction)
        {
            // Each overload raises HaveMessages before passing the change on, so the flag is
            // announced whatever kind of change happened.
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

        #endregion
        #region Member Variables

        /// <summary>
        /// The most items PargeExtra leaves in the history.
        /// </summary>
        private readonly int _maxCapacity = 20;

        #endregion
    }
}
