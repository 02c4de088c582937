/*
 * Tells a polling caller when a burst of changes has gone quiet. Each MarkChange restarts the
 * wait, and PerformChange returns true once, after more than the debounce time in milliseconds has
 * passed since the last mark.
 */
using System;

namespace DataEdit.WPFGUI.Model
{
    public class DebounceFlag
    {
        private readonly int _debouceTime;
        private bool _changePending;
        private DateTime _timeLastChange = DateTime.MinValue;

        public DebounceFlag(int debouceTime)
        {
            _debouceTime = debouceTime;
        }

        public int DebouceTime
        {
            get { return _debouceTime; }
        }

        public bool ChangePending
        {
            get { return _changePending; }
        }

        public bool PerformChange()
        {
            if (_changePending)
            {
                // With 300 ms and marks at 0 and 200 ms, a poll at 450 ms gives false and one at
                // 510 ms gives true.
                if ((DateTime.Now - _timeLastChange).TotalMilliseconds > _debouceTime)
                {
                    _changePending = false;
                    return true;
                }
            }
            return false;
        }

        public void MarkChange()
        {
            _changePending = true;
            _timeLastChange = DateTime.Now;
        }

        public void MarkChangeImmediate()
        {
            _changePending = true;
            // Back-dating by the debounce time plus 10 ms lets the next PerformChange fire at
            // once.
            _timeLastChange = DateTime.Now - TimeSpan.FromMilliseconds(_debouceTime + 10);
        }

        public void Reset()
        {
            _changePending = false;
            _timeLastChange = DateTime.MinValue;
        }
    }
}
