// Replacement for the framework's task tracker (WelmeLio.Core); called members only.
using System;
using System.Diagnostics;
using WelmeLio.Core.Architecture.Interface;

namespace WelmeLio.Core.Architecture.AsyncWorker
{
    /// <summary>
    /// Thread-safe state of one piece of background work: the worker reports through the IMonitor
    /// side, the starter reads and cancels through the ITracker side.
    /// </summary>
    public class TrackerBase : IMonitor, ITracker
    {
        private readonly Object _lock = new Object();
        private readonly Stopwatch _stopwatch = new Stopwatch();
        private ActionState.Status _status = ActionState.Status.Waiting;
        private Boolean _cancelled;
        private Int32 _taskPosition;
        private Int32 _taskSize;
        private String _message;
        private String _messageTemplate;
        private DateTime _lastChange = DateTime.Now;
        private DateTime? _finished;

        #region ITracker

        public ActionState.Status Status
        {
            get { lock (_lock) { return _status; } }
        }

        public DateTime LastChange
        {
            get { lock (_lock) { return _lastChange; } }
        }

        public Int32 TaskPosition
        {
            get { lock (_lock) { return _taskPosition; } }
        }

        public Int32 TaskSize
        {
            get { lock (_lock) { return _taskSize; } }
        }

        public Int32? Duration
        {
            get { lock (_lock) { return _finished.HasValue ? (Int32?)_stopwatch.ElapsedMilliseconds : null; } }
        }

        public Int32 Age
        {
            get { lock (_lock) { return _finished.HasValue ? (Int32)(DateTime.Now - _finished.Value).TotalMilliseconds : 0; } }
        }

        /// <summary>True until the work is cancelled or has finished.</summary>
        public Boolean Running
        {
            get { lock (_lock) { return !_cancelled && ActionState.IsActive(_status); } }
        }

        public virtual String GetStatusMessage()
        {
            lock (_lock)
            {
                if (!String.IsNullOrEmpty(_message))
                {
                    return _message;
                }
                return _messageTemplate == null ? _status.ToString() : String.Format(_messageTemplate, _taskPosition, _taskSize);
            }
        }

        public Boolean IsActive()
        {
            return ActionState.IsActive(Status);
        }

        public Boolean IsCompleted()
        {
            return ActionState.IsTerminated(Status);
        }

        public Boolean IsSucessful()
        {
            return ActionState.IsSucessful(Status);
        }

        public Boolean IsCancelled()
        {
            return Status == ActionState.Status.Cancelled;
        }

        /// <summary>
        /// Asks the work to stop; work not yet started is marked Aborted and will not run.
        /// </summary>
        public virtual void Cancel()
        {
            lock (_lock)
            {
                _cancelled = true;
                if (_status == ActionState.Status.Waiting || _status == ActionState.Status.PendingOnRun)
                {
                    SetFinished(ActionState.Status.Aborted);
                }
                Touch();
            }
        }

        #endregion

        #region IMonitor

        public void Initialise(Int32 taskSize)
        {
            lock (_lock)
            {
                _taskSize = taskSize;
                _taskPosition = 0;
                Touch();
            }
        }

        public void Initialise(String message)
        {
            Initialise(message, 0);
        }

        public void Initialise(String message, Int32 taskSize)
        {
            lock (_lock)
            {
                _message = message;
                _taskSize = taskSize;
                _taskPosition = 0;
                Touch();
            }
        }

        public void UpdateProgress(Int32 taskPosition)
        {
            lock (_lock)
            {
                _taskPosition = taskPosition;
                Touch();
            }
        }

        public void UpdateMessage(String message)
        {
            lock (_lock)
            {
                _message = message;
                Touch();
            }
        }

        public void SetMessageTemplate(String messageTemplate)
        {
            lock (_lock)
            {
                _messageTemplate = messageTemplate;
                _message = null;
                Touch();
            }
        }

        public ITracker ResolveTracker()
        {
            return this;
        }

        #endregion

        #region Life cycle (for the runner)

        /// <summary>Marks the work as started; false when it was cancelled before it started.</summary>
        public Boolean MarkStarted()
        {
            lock (_lock)
            {
                if (_cancelled)
                {
                    if (ActionState.IsActive(_status))
                    {
                        SetFinished(ActionState.Status.Aborted);
                    }
                    return false;
                }
                _status = ActionState.Status.Running;
                _stopwatch.Restart();
                Touch();
                return true;
            }
        }

        /// <summary>Marks the work as finished: Cancelled when it was cancelled, else the given state.</summary>
        public void MarkFinished(ActionState.Status status)
        {
            lock (_lock)
            {
                SetFinished(_cancelled && status != ActionState.Status.Failed ? ActionState.Status.Cancelled : status);
            }
        }

        private void SetFinished(ActionState.Status status)
        {
            _stopwatch.Stop();
            _status = status;
            _finished = DateTime.Now;
            Touch();
        }

        protected void Touch()
        {
            _lastChange = DateTime.Now;
        }

        #endregion
    }
}
