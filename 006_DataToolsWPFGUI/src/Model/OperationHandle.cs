/*
 * Wraps one data operation for the job list. It gives the operation a 64-bit identity hashed from
 * its source location, target location and target name, queues it as a clean task with the job
 * manager, and then reads status, row counts and timing from the returned tracker.
 * OperationHandleCollection polls CheckChanged, which copies the tracker's last-change time and
 * raises notifications for Duration, Status and Message. Once complete, the open-location command
 * resolves the target to a file or folder and sends a show request through the application
 * mediator. ShouldPurge uses the time since the last change to decide when the handle can be
 * dropped.
 */
using DataApp.Shared.Engine.AsyncOperations.JobExecution;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Shared;
using DataTools.Engine.Operation.Interface;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Collections.List.Record.Interface;
using WelmeLio.Core.Common;
using WelmeLio.Core.Encrypt.Hash.FNV;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.Messages;
using System;
using System.IO;
using System.Text;
using System.Windows.Input;
using static WelmeLio.Core.Architecture.AsyncWorker.ActionState;

namespace DataTools.WPFGUI.Model
{
    public class OperationHandle : NotificationObject, IListItem<long>
    {
        private readonly IOperationExecutor _operationExecutor;
        private readonly long _combinedID;      // HashCode of Source Location, Target Location and Target Name --> Used to determine uniqueness
                                                // need to ensure there is not a duplicate operation
        private readonly DateTime _dateTimeCreated;

        private string? _outputLocation;
        private bool _outputFile;

        /// <summary>
        /// These hold the tracker's LastChange at the first and at the latest poll after queuing,
        /// and QueueTask resets both.
        /// </summary>
        private DateTime? _trackerFirstChange;
        private DateTime? _trackerLastChange;
        private DataCleanTracker? _trackerTask;

        private RelayCommand? _cmdOpenLocation;


        public OperationHandle(IOperationExecutor operationExecutor)
        {
            _operationExecutor = operationExecutor;
            _combinedID = CreateHash();
            _dateTimeCreated = DateTime.Now;
        }

        public long ID { get { return _combinedID; } }

        public DateTime Created { get { return _dateTimeCreated; } }

        public IOperationExecutor Source { get { return _operationExecutor; } }

        public string DisplayName { get { return _operationExecutor.Name; } }

        public string SourceLocation { get { return _operationExecutor.SourceLocation; } }

        public string TargetName { get { return _operationExecutor.TargetName; } }

        public string TargetLocation { get  { return _operationExecutor.TargetLocation; } }

        /// <summary>
        /// Before queuing the handle reports Pending. A finished tracker with row errors is
        /// reported as Errored even if it completed, e.g. Complete with ErrorCount 3 shows Errored.
        /// </summary>
        public Status Status
        {
            get
            {
                if (_trackerTask == null)
                    return Status.Pending;

                switch (_trackerTask.Status)
                {
                    case Status.Complete:
                    case Status.Terminated:
                    case Status.Errored:
                        if (_trackerTask.ErrorCount > 0)
                            return Status.Errored; // finished with detailed row errors
                        else
                            return _trackerTask.Status; // no detail errors, keep the final status

                    default:
                        return _trackerTask.Status;
                }
            }
        }

        /// <summary>
        /// Measured between the first and latest tracker changes seen by CheckChanged, so it is
        /// null until a poll has seen a change.
        /// </summary>
        public TimeSpan? Duration
        {
            get
            {
                if (!_trackerFirstChange.HasValue || !_trackerLastChange.HasValue)
                    return null;
                else
                    return _trackerLastChange.Value - _trackerFirstChange.Value;
            }
        }

        /// <summary>
        /// Counts from the last seen change, or from creation if none was seen; the cast truncates,
        /// e.g. a change 2.5 s ago gives 2500.
        /// </summary>
        public int AgeMillSeconds
        {
            get
            {
                var dtNow = DateTime.Now;

                var dtDiff = dtNow - (_trackerLastChange ?? _dateTimeCreated);
                return (int)dtDiff.TotalMilliseconds;
            }
        }

        public string Message
        {
            get { return MakeStatusMessage(); }
        }

        /// <summary>
        /// The executor must implement IDataCleanTask, because the as cast gives null otherwise.
        /// </summary>
        public DataCleanTracker QueueTask(JobExecuteManager jobExecuteManager)
        {
            var cleanTask = _operationExecutor as IDataCleanTask;

            // It is presumed that ot this point the pre-checked are compete and the task is validated.
            _trackerTask = jobExecuteManager.QueueCleanTask(cleanTask!);        // thread manager will take it from here.

            // Clearing the times makes Duration restart from this run's first observed change and
            // makes the age count from creation again.
            _trackerLastChange = null;
            _trackerFirstChange = null;
            return _trackerTask;
        }

        /// <summary>
        /// Returns false when nothing is queued or the task has already finished; otherwise it
        /// cancels the tracker, then has the manager kill it.
        /// </summary>
        public bool Cancel(JobExecuteManager jobExecuteManager)
        {
            if (_trackerTask == null)
                return false;

            if (_trackerTask.IsCompleted())
                return false;

            _trackerTask.Cancel();
            jobExecuteManager.KillCleanTask(_trackerTask);
            return true;
        }

        /// <summary>
        /// Notifications fire only when the tracker's LastChange differs from the stored value or
        /// forceUpdate is set, and the first change seen fixes the start of Duration.
        /// </summary>
        public bool CheckChanged(bool forceUpdate)
        {
            if (_trackerTask == null)
                return false;

            if (forceUpdate || _trackerLastChange != _trackerTask.LastChange)
            {
                if (!_trackerFirstChange.HasValue)
                    _trackerFirstChange = _trackerTask.LastChange;

                _trackerLastChange = _trackerTask.LastChange;
                RaisePropertyChanged(nameof(Duration));
                RaisePropertyChanged(nameof(Status));
                RaisePropertyChanged(nameof(Message));
                return true;
            }

            return false;
        }


        /// <summary>
        /// Complete and Terminated handles expire after normalAge ms and Errored ones after
        /// warningAge ms, while other states never expire. For example, with normalAge 5000, a
        /// Complete handle last changed 6 s ago returns true.
        /// </summary>
        public bool ShouldPurge(int normalAge, int warningAge)
        {
            // Return true if this action is older than normal age, use warning age for Error State.

            switch (Status)
            {
                case Status.Complete:
                    return (AgeMillSeconds >= normalAge);

                case Status.Terminated:
                    return (AgeMillSeconds >= normalAge);

                case Status.Errored:
                    return (AgeMillSeconds >= warningAge);

                default:
                    return false;
            }
        }

        public ICommand CommandOpenLocation
        {
            get
            {
                // Created once on first access, and CanOpenLocation decides whether the command is
                // enabled.
                _cmdOpenLocation ??= new RelayCommand(ActionOpenLocation, CanOpenLocation);
                return _cmdOpenLocation;
            }
        }

        /// <summary>
        /// _outputFile, set by CheckOutputLocation, chooses between showing the file and opening
        /// the folder.
        /// </summary>
        private void ActionOpenLocation(object? objParams)
        {
            string? strOutputLocation = CheckOutputLocation();
            if (string.IsNullOrEmpty(strOutputLocation))
                return;

            if (_outputFile)
                ApplicationInstance.Current.Mediator.SendOne(this, new MsgShowFile(strOutputLocation));
            else
                ApplicationInstance.Current.Mediator.SendOne(this, new MsgOpenFolder(strOutputLocation));
        }

        private bool CanOpenLocation(object? objParams)
        {
            // Can only open location if task is Complete (should have produced a valid file)

            if (Status != Status.Complete)
                return false;

            return !string.IsNullOrEmpty(CheckOutputLocation());
        }


        private long CreateHash()
        {
            // Generate Hash from Source Location, Target Location and Target Name
            return GetInt64HashCode(_operationExecutor?.SourceLocation + "/" + _operationExecutor?.TargetLocation + "/" + _operationExecutor?.TargetName);
        }

        /// <summary>
        /// Hashes the UTF-16 bytes of the text with 64-bit FNV-1a and reads the first 8 bytes of
        /// the hash as a long; empty text gives 0.
        /// </summary>
        private long GetInt64HashCode(string strText)
        {
            long hashCode = 0;
            if (!string.IsNullOrEmpty(strText))
            {
                var fnvHash = new FNV1a(64);
                var textBytes = Encoding.Unicode.GetBytes(strText);
                hashCode = BitConverter.ToInt64(fnvHash.ComputeHash(textBytes), 0);
            }
            return hashCode;
        }

        /// <summary>
        /// This method return the folder location / file that represents the output of this action
        /// if a valid folder it also sets _outputFile to false, when file path location it is set to true.
        /// mat be a folder but without file name, in which case need top drop to previous folder level.
        ///  
        ///     e.g. "C:\Etc\Output" could be a folder path or ...  "C:\Etc\Output\MyTbale.csv"
        /// 
        /// </summary>
        private string? CheckOutputLocation()
        {
            // The first result, even an empty one, is cached, so later calls do not look at the
            // file system again.
            if (_outputLocation != null)
                return _outputLocation;

            // Check Folder / File location
            _outputLocation = _operationExecutor?.TargetLocation;

            if (!string.IsNullOrEmpty(_outputLocation))
            {
                // Check file
                if (File.Exists(_outputLocation))
                {
                    _outputFile = true;
                    return _outputLocation;
                }

                // Check folder
                if (Directory.Exists(_outputLocation))
                {
                    _outputFile = false;
                    return _outputLocation;
                }
            }

            // remove file part of path and validate folder path
            if (!string.IsNullOrEmpty(_outputLocation))
            {
                // Drops the last path segment, e.g. a missing C:\Etc\Output\MyTable.csv falls back
                // to C:\Etc\Output if that folder exists.
                _outputLocation = Path.GetDirectoryName(_outputLocation);

                if (Directory.Exists(_outputLocation))
                {
                    _outputFile = false;
                    return _outputLocation;
                }
            }

            // When neither a file nor a folder is found, the empty string is cached, so
            // CanOpenLocation stays false.
            _outputLocation = string.Empty;
            _outputFile = false;
            return _outputLocation;
        }

        /// <summary>
        /// Works from the raw tracker status, not the Status property, so a completed run with row
        /// errors reads, e.g., "Complete at 1200, 3 row errors".
        /// </summary>
        private string MakeStatusMessage()
        {
            if (_trackerTask == null)
                return string.Empty;

            var bldText = new StringBuilder();
            bool includeCount = false;

            switch (_trackerTask.Status)
            {
                case Status.Processing:
                    bldText.Append("Processing row ");
                    includeCount = true;
                    break;

                case Status.Terminated:
                    bldText.Append("Canceled at ");
                    includeCount = true;
                    break;

                case Status.Complete:
                    bldText.Append("Complete at ");
                    includeCount = true;
                    break;

                case Status.Errored:
                    bldText.Append("Error: ");
                    bldText.Append(_trackerTask.Message);
                    break;

                case Status.Pending:
                default:
                    bldText.Append("Pending");
                    break;
            }

            // The row count follows directly after the prefix, e.g. "Processing row 450".
            if (includeCount)
                bldText.Append(_trackerTask.RowCount);

            if (_trackerTask.ErrorCount > 0)
            {
                if (bldText.Length > 0)
                    bldText.Append(", ");

                bldText.Append(_trackerTask.ErrorCount);
                bldText.Append(" row errors");
            }

            return bldText.ToString();
        }
    }
}
