/*
 * Background task that removes undo storage folders under a given directory. When a document ID is
 * supplied, only that document's folder is deleted, whatever its age. Otherwise every subfolder
 * older than the keep period is deleted. The reply echoes the directory and counts the folders
 * actually removed.
 */
namespace DataEdit.WPFGUI.Tasks
{
    using System;
    using System.IO;
    using DataApp.Shared.Engine.Constant;
    using WelmeLio.Core.Architecture.AsyncWorker;
    using WelmeLio.Core.Architecture.Interface;

    public class UndoCleanUpMessage
    {
        public string DirectoryPath { get; set; }
        public string DocumentID { get; set; }
        public int HoursToKeep { get; set; }
    }

    public class UndoCleanUpReply
    {
        public string DirectoryPath { get; set; }
        public int DirectoriesRemoved { get; set; }
    }

    public class TaskUndoCleanUp : IAsynAction<UndoCleanUpMessage, UndoCleanUpReply>
    {
        public TaskUndoCleanUp()
        {
        }

        public void Initialise(Monitor<UndoCleanUpMessage, UndoCleanUpReply> monitor)
        {
        }

        public void Execute(Monitor<UndoCleanUpMessage, UndoCleanUpReply> monitor)
        {
            monitor.Result = new UndoCleanUpReply()
            {
                DirectoryPath = monitor.Parameter.DirectoryPath,
                DirectoriesRemoved = 0,
            };
            RemoveOldLocations(monitor);
        }

        public void Abandon()
        {
        }

        public void RemoveOldLocations(Monitor<UndoCleanUpMessage, UndoCleanUpReply> monitor)
        {
            // A missing directory ends the task with the seeded reply of zero removals.
            if (!Directory.Exists(monitor.Parameter.DirectoryPath))
            {
                return;
            }
            TimeSpan tsKeep = TimeSpan.FromHours(monitor.Parameter.HoursToKeep);
            DateTime tmNow = DateTime.Now;
            if (!string.IsNullOrEmpty(monitor.Parameter.DocumentID))
            {
                string strFullPath = Path.Combine(monitor.Parameter.DirectoryPath, monitor.Parameter.DocumentID);
                if (Directory.Exists(strFullPath))
                {
                    try
                    {
                        Directory.Delete(strFullPath, true);
                        monitor.Result.DirectoriesRemoved++;
                    }
                    catch
                    {

                    }
                }
                // Returning here keeps a single-document cleanup from also pruning other folders
                // by age.
                return;
            }
            string[] dirs = Directory.GetDirectories(monitor.Parameter.DirectoryPath);
            // Checking monitor.Running between folders lets a stopped task end early, leaving the
            // remaining folders in place.
            for (int i = 0; i < dirs.Length && monitor.Running; i++)
            {
                string strPath = dirs[i];
                DateTime tmStored = System.IO.File.GetCreationTime(strPath);
                // Example: with HoursToKeep of 24, a folder created 30 hours ago has an age of 30
                // > 24 and is deleted, while one exactly 24 hours old is kept because the test is
                // strictly greater than; a HoursToKeep of 0 removes any folder with a positive
                // age.
                if (tmNow - tmStored > tsKeep)
                {
                    // Past keep time delete the dir 
                    try
                    {
                        // A folder that fails to delete is skipped and not counted.
                        Directory.Delete(strPath, true);
                        monitor.Result.DirectoriesRemoved++;
                    }
                    catch
                    {

                    }
                }
            }
        }
    }
}
