/*
 * Checks a source folder for changed profile and command resource files. When one has changed, it
 * copies the file into an update file under the target folder and reports it to the caller. The
 * caller passes the file names, merge modes and hashes of the last applied updates in a
 * ResourceUpdateMessage. Execute first fills the reply with no-update values, then UpdateProfile
 * and UpdateCommand each compare a SHA-256 hash of their source file against the stored hash. A
 * file is rewritten and reported, with its new hash and the requested mode, only if its hash
 * differs and it loads with at least one entry.
 */
namespace DataEdit.WPFGUI.Tasks
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;
    using DataApp.Shared.Engine;
    using DataApp.Shared.Engine.Constant;
    using WelmeLio.Core.Architecture.AsyncWorker;
    using WelmeLio.Core.Architecture.Interface;
    using Model = WelmeLio.Core.WPFGUI.Command.GestureStorage.GestureItemSet;

    /// <summary>
    /// Input to the task; each LastHash is the hex hash from the previous update and is compared
    /// with the current source file so unchanged files are skipped.
    /// </summary>
    public class ResourceUpdateMessage
    {
        public string SourcePath { get; set; }
        // Profile
        public string ProfileName { get; set; }
        public ImportMergeMode ProfileMode { get; set; }
        public string ProfileLastHash { get; set; }
        // Command
        public string CommandName { get; set; }
        public ImportMergeMode CommandMode { get; set; }
        public string CommandLastHash { get; set; }
        // Target directory
        public string TargetPath { get; set; }
    }

    /// <summary>
    /// Output of the task; an empty ProfileUpdate or CommandUpdate means nothing was written, and
    /// the matching hash then equals the last hash from the message.
    /// </summary>
    public class ResourceUpdateReply
    {
        // Profile
        public string ProfileUpdate { get; set; }
        public ImportMergeMode ProfileMode { get; set; }
        public string ProfileHash { get; set; }
        // Command
        public string CommandUpdate { get; set; }
        public ImportMergeMode CommandMode { get; set; }
        public string CommandHash { get; set; }
    }

    public class TaskResourceUpdate : IAsynAction<ResourceUpdateMessage, ResourceUpdateReply>
    {
        public TaskResourceUpdate()
        {
        }
        public void Initialise(Monitor<ResourceUpdateMessage, ResourceUpdateReply> monitor)
        {
        }

        public void Execute(Monitor<ResourceUpdateMessage, ResourceUpdateReply> monitor)
        {
            // Default to no update
            monitor.Result = new ResourceUpdateReply()
            {
                ProfileUpdate = string.Empty,
                ProfileMode = ImportMergeMode.ADD_NEW_ONLY,
                ProfileHash = monitor.Parameter.ProfileLastHash,
                CommandUpdate = string.Empty,
                CommandMode = ImportMergeMode.ADD_NEW_ONLY,
                CommandHash = monitor.Parameter.CommandLastHash
            };
            // Look for updates
            UpdateProfile(monitor);
            // The two checks are independent, so a skip or failure in the profile step does not
            // stop the command step; their return values are not used here.
            UpdateCommand(monitor);
        }

        public void Abandon()
        {
        }


        /// <summary>
        /// Returns false for any of these: an empty profile name, source path or target path; a
        /// missing source file; a failed hash or one that matches ProfileLastHash; an empty loaded
        /// collection; or any exception.
        /// </summary>
        public bool UpdateProfile(Monitor<ResourceUpdateMessage, ResourceUpdateReply> monitor)
        {
            if (string.IsNullOrEmpty(monitor.Parameter.ProfileName))
            {
                return false;
            }
            if (string.IsNullOrEmpty(monitor.Parameter.SourcePath))
            {
                return false;
            }
            if (string.IsNullOrEmpty(monitor.Parameter.TargetPath))
            {
                return false;
            }
            string strUpdateProf = string.Empty;
            try
            {
                string strPath = Path.Combine(monitor.Parameter.SourcePath, monitor.Parameter.ProfileName);
                if (File.Exists(strPath))
                {
                    // Get the hash of the update
                    string strHash = CalculateFileHash(strPath);
                    // An empty hash means CalculateFileHash could not read the file, so it is
                    // treated as no update rather than as a change.
                    if (!string.IsNullOrEmpty(strHash) && !string.Equals(strHash, monitor.Parameter.ProfileLastHash))
                    {
                        // Load the update
                        DataApp.Shared.Engine.FormatList.DataProfileCollection dava = DataApp.Shared.Engine.FormatList.DataProfileCollection.FromFile(strPath);
                        if (dava.Count > 0)
                        {
                            // The update path is assigned before writing so the catch block can
                            // remove a partly written file; if the exception comes earlier, the
                            // path is still empty and DeleteFile does nothing.
                            strUpdateProf = FilePath.Profiles_GetUpdatePath(monitor.Parameter.TargetPath);
                            //Store the update fo the profile
                            DataApp.Shared.Engine.FormatList.DataProfileCollection.ToFile(dava, strUpdateProf, false);
                            // Result fields are set only after the write succeeds, so a failed
                            // write leaves the seeded no-update values in place.
                            monitor.Result.ProfileUpdate = strUpdateProf;
                            monitor.Result.ProfileMode = monitor.Parameter.ProfileMode;
                            monitor.Result.ProfileHash = strHash;
                            return true;
                        }
                    }
                }
            }
            catch
            {
                // Remove any temp update profile
                DeleteFile(strUpdateProf);
            }
            return false;
        }

        /// <summary>
        /// Follows the same steps as UpdateProfile for the command file, but loads it as a gesture
        /// item set and writes it to the gestures update path.
        /// </summary>
        public bool UpdateCommand(Monitor<ResourceUpdateMessage, ResourceUpdateReply> monitor)
        {
            if (string.IsNullOrEmpty(monitor.Parameter.CommandName))
            {
                return false;
            }
            if (string.IsNullOrEmpty(monitor.Parameter.SourcePath))
            {
                return false;
            }
            if (string.IsNullOrEmpty(monitor.Parameter.TargetPath))
            {
                return false;
            }
            string strUpdateCmmd = string.Empty;
            try
            {
                string strPath = Path.Combine(monitor.Parameter.SourcePath, monitor.Parameter.CommandName);
                if (File.Exists(strPath))
                {
                    // Get the hash of the update
                    string strHash = CalculateFileHash(strPath);
                    if (!string.IsNullOrEmpty(strHash) && !string.Equals(strHash, monitor.Parameter.CommandLastHash))
                    {
                        // Load the update
                        Model commands = Model.FromFile(strPath);
                        if (commands.Count > 0)
                        {
                            strUpdateCmmd = FilePath.Gestures_GetUpdatePath(monitor.Parameter.TargetPath);
                            //Store the update of the commands
                            Model.ToFile(commands, strUpdateCmmd, false);
                            monitor.Result.CommandUpdate = strUpdateCmmd;
                            monitor.Result.CommandMode = monitor.Parameter.CommandMode;
                            monitor.Result.CommandHash = strHash;
                            return true;
                        }
                    }
                }
            }
            catch
            {
                // Remove any temp update commands
                DeleteFile(strUpdateCmmd);
            }
            return false;
        }

        /// <summary>
        /// Returns the SHA-256 digest as lowercase hex, or an empty string when the file cannot be
        /// opened or read.
        /// </summary>
        private string CalculateFileHash(string fileName)
        {
            try
            {
                // Compute a hash that can be used to determine if a user modification has been made
                using (Stream file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read, 1024 * 1, FileOptions.SequentialScan))
                {
                    using (SHA256 sha = SHA256.Create())
                    {
                        byte[] hash = sha.ComputeHash(file);
                        StringBuilder sb = new StringBuilder(hash.Length * 2);

                        foreach (byte b in hash)
                        {
                            // Two hex digits per byte, so the 32-byte digest gives 64 characters;
                            // a byte of 10 becomes 0a.
                            sb.AppendFormat("{0:x2}", b);
                        }
                        return sb.ToString();
                    }
                }
            }
            catch
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// Ignores empty paths and any delete error, because it is called as cleanup from inside
        /// catch blocks.
        /// </summary>
        private void DeleteFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }
            try
            {
                File.Delete(filePath);
            }
            catch
            {
            }
        }
    }
}
