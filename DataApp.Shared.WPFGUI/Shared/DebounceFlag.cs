using System;

namespace DataApp.Shared.WPFGUI.Shared
{
    /// <summary>
    /// A pending-change flag that a timer polls: a change is ready once DebouceTime milliseconds
    /// have passed since the last mark, and stays pending until the caller completes it.
    /// </summary>
    public class DebounceFlag
    {
        private readonly int _debouceTime;
        private bool _changePending;
        private DateTime _timeLastChange = DateTime.MinValue;

        /// <summary>
        /// With changePending set, the flag starts pending and ready, so the first poll acts on it.
        /// </summary>
        public DebounceFlag(int debouceTime, bool changePending)
        {
            _debouceTime = debouceTime;
            _changePending = changePending;
        }

        public DebounceFlag(int debouceTime)
            : this(debouceTime, false)
        {
        }

        public int DebouceTime
        {
            get { return _debouceTime; }
        }

        public bool ChangePending
        {
            get { return _changePending; }
        }

        /// <summary>
        /// True when a change is pending and no mark came within the wait; the flag stays set.
        /// </summary>
        public bool PeekChange()
        {
            if (_changePending)
            {
                return (DateTime.Now - _timeLastChange).TotalMilliseconds >= _debouceTime;
            }
            return false;
        }

        /// <summary>
        /// True once per pending change, when no mark came within the wait; the flag is then clear.
        /// </summary>
        public bool PerformChange()
        {
            if (PeekChange())
            {
                CompleteChange();
                return true;
            }
            return false;
        }

        public void CompleteChange()
        {
            _changePending = false;
        }

        public void MarkChange()
        {
            _changePending = true;
            _timeLastChange = DateTime.Now;
        }

        /// <summary>Marks a change that is ready at once, with no wait.</summary>
        public void MarkChangeImmediate()
        {
            _changePending = true;
            _timeLastChange = DateTime.MinValue;
        }
    }
}
