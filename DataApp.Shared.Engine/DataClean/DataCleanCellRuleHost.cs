using System;
using DataApp.Shared.Engine.DataClean.Events;
using DataApp.Shared.Engine.DataClean.Rules;

namespace DataApp.Shared.Engine.DataClean
{
    /// <summary>
    /// Holds the one cell rule a tool panel works with (outside any Cleaner): CleanerChanged is
    /// raised when another rule is hosted and when the hosted rule is edited (MarkChanged).
    /// </summary>
    public class DataCleanCellRuleHost
    {
        private CleanRule_Base _hostedCleanerRule;

        public event EventHandler<CleanerChangeEventArgs> CleanerChanged;

        public CleanRule_Base HostedCleanerRule
        {
            get { return _hostedCleanerRule; }
            set
            {
                if (!ReferenceEquals(_hostedCleanerRule, value))
                {
                    _hostedCleanerRule = value;
                    MarkChanged();
                }
            }
        }

        /// <summary>Records an edit of the hosted rule.</summary>
        public void MarkChanged()
        {
            CleanerChanged?.Invoke(this, new CleanerChangeEventArgs(_hostedCleanerRule));
        }
    }
}
