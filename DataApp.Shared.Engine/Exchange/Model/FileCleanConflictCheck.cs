using System;
using System.Collections.Generic;
using System.Linq;

namespace DataApp.Shared.Engine.Exchange.Model
{
    /// <summary>
    /// Finds sources that would be written to the same target (by target ID, ignoring case):
    /// each source after the first for a target is one conflict.
    /// </summary>
    public class FileCleanConflictCheck
    {
        private readonly Dictionary<String, Int32> _targetCounts = new Dictionary<String, Int32>(StringComparer.OrdinalIgnoreCase);
        private Int32 _conflictCount;

        public Int32 ConflictCount => _conflictCount;

        public Boolean HasConflicts()
        {
            return _conflictCount > 0;
        }

        /// <summary>Passes the tasks on, counting conflicts as they go by.</summary>
        public IEnumerable<FileCleanTask> ProcessTasks(IEnumerable<FileCleanTask> tasks)
        {
            foreach (FileCleanTask task in tasks)
            {
                Count(task.Target?.ID);
                yield return task;
            }
        }

        /// <summary>Counts conflicts in the list and marks every preview that takes part in one.</summary>
        public void ProcessTasksInline(IList<FileCleanPreview> previews)
        {
            foreach (FileCleanPreview preview in previews)
            {
                Count(preview.Target?.ID);
            }
            foreach (FileCleanPreview preview in previews)
            {
                preview.Conflict = preview.Target != null && _targetCounts.TryGetValue(preview.Target.ID, out Int32 count) && count > 1;
            }
        }

        private void Count(String targetID)
        {
            if (targetID == null)
            {
                return;
            }
            _targetCounts.TryGetValue(targetID, out Int32 count);
            _targetCounts[targetID] = count + 1;
            if (count > 0)
            {
                _conflictCount++;
            }
        }
    }
}
