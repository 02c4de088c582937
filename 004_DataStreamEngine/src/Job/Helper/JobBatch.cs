using System;
using System.IO;
using System.Text;

namespace DataStream.Engine.Job.Helper
{
    /// <summary>Makes batch files that run a saved Job with the command line program.</summary>
    public static class JobBatch
    {
        public const String COMMAND_PROGRAM = "DataStream.Command.exe";

        /// <summary>
        /// Writes "&lt;Job name&gt;.bat" beside the Job's file, running the command line program from
        /// exeDirectory on it; with keepOpen the window waits for a key at the end. Returns the
        /// batch file's name.
        /// </summary>
        public static String MakeBatchFile(JobRules jobRules, String exeDirectory, Boolean keepOpen)
        {
            String batchFile = Path.ChangeExtension(jobRules.FileName, ".bat");
            StringBuilder text = new StringBuilder();
            text.AppendLine("@echo off");
            text.Append('"').Append(Path.Combine(exeDirectory, COMMAND_PROGRAM)).Append("\" \"").Append(jobRules.FileName).AppendLine("\" %*");
            if (keepOpen)
            {
                text.AppendLine("pause");
            }
            File.WriteAllText(batchFile, text.ToString());
            return batchFile;
        }
    }
}
