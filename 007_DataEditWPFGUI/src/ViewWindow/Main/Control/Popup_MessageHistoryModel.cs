/*
 * Backs a popup that shows the notification history and offers commands to copy it to the
 * clipboard as text or to clear it. Both commands are enabled only while the history has entries,
 * and each closes the popup before doing its work.
 */
using System.Text;
using System.Windows;
using System.Windows.Input;
using DataEdit.WPFGUI.ViewWindow.Main.Notification.Model;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.Common;
using WelmeLio.Core.MVVM.Helper;

namespace DataEdit.WPFGUI.ViewWindow.Main.Control
{
    // View model for the popup showing the notification message history
    public class Popup_MessageHistoryModel : NotificationObject
    {
        private RelayCommand _cmdCopyHistory;
        private RelayCommand _cmdClearHistory;
        private bool _isOpen;

        /// <summary>
        /// The history is kept as given, and Count is read afresh by HaveMessageHistory and both
        /// CanExecute checks.
        /// </summary>
        public Popup_MessageHistoryModel(NotificationHistory rangeHistory)
        {
            History = rangeHistory;
        }

        public NotificationHistory History { get; }

        /// <summary>
        /// Computed on each read from the current count.
        /// </summary>
        public bool HaveMessageHistory => History.Count > 0;

        public bool IsOpen
        {
            get => _isOpen;
            set => SetAndNotify(ref _isOpen, value);
        }

        public ICommand CommandCopyHistory =>
            _cmdCopyHistory ?? (_cmdCopyHistory = new RelayCommand(ActionCopyHistory, CanCopyHistory));

        public ICommand CommandClearHistory =>
            _cmdClearHistory ?? (_cmdClearHistory = new RelayCommand(ActionClearHistory, CanClearHistory));

        /// <summary>
        /// Closes first, then empties the shared history.
        /// </summary>
        private void ActionClearHistory(object objParams)
        {
            IsOpen = false;
            History.Clear();
        }

        private bool CanClearHistory(object objParams)
        {
            return History.Count > 0;
        }

        /// <summary>
        /// Each entry becomes a time prefix with the source name on one line, followed by the
        /// message line, and entries are separated by a blank line. The hh specifier is the 12-hour
        /// clock, so an entry created at 14:05:09 starts with "02:05:09: ".
        /// </summary>
        private void ActionCopyHistory(object objParams)
        {
            // Copy message history
            var sbMessages = new StringBuilder();
            IsOpen = false;
            foreach (NotificationMessage entry in History)
            {
                // Adds the separating blank line before every entry except the first.
                if (sbMessages.Length > 0)
                {
                    sbMessages.AppendLine();
                }
                sbMessages.AppendFormat("{0:hh:mm:ss}: ", entry.Created);
                sbMessages.AppendLine(entry.TypeSourceName);
                sbMessages.AppendLine(entry.Message);
            }
            var data = new DataObject();
            // With no entries the DataObject stays empty, but it is still handed to the clipboard
            // helper.
            if (sbMessages.Length > 0)
            {
                string messages = sbMessages.ToString();
                // Text and UnicodeText are needed
                data.SetData(DataFormats.Text, messages, true);
                // The true argument allows the data to be converted to other compatible formats on
                // request.
                data.SetData(DataFormats.UnicodeText, messages, true);
            }
            ClipboardHelper.SetDataObjectSafe(data, true);
        }

        private bool CanCopyHistory(object objParams)
        {
            return History.Count > 0;
        }
    }
}
