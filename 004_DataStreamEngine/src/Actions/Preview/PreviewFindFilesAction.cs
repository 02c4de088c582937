/*
 * Lists the files under a source directory that match a filter, optionally descending into
 * subdirectories, and returns their paths relative to that directory. DirectoryIterator drives the
 * scan, and the monitor's Running flag is checked before each file is taken. The collected names
 * are published through monitor.Result even when the scan stops early.
 */
using System.Collections.Generic;
using System.IO;
using DataStream.Engine.Job;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.IO.Bulk;

namespace DataStream.Engine.Actions.Preview
{
    public class PreviewFindFilesParams
    {
        public string? SourceDirectory { get; set; }
        public string? SourceFilter { get; set; }
        public bool ScanSourceSubDirecties { get; set; }
    }

    public class PreviewFindFilesResult
    {
        public List<string> Files { get; set; }
    }

    public class PreviewFindFilesAction : IAsynAction<PreviewFindFilesParams, PreviewFindFilesResult>
    {
        public PreviewFindFilesAction()
        {
        }

        public void Initialise(Monitor<PreviewFindFilesParams, PreviewFindFilesResult> monitor)
        {
        }

        public void Execute(Monitor<PreviewFindFilesParams, PreviewFindFilesResult> monitor)
        {
            var dirIterator = new DirectoryIterator();
            var result = new List<string>();
            // Both separator forms are trimmed so that relative names carry no leading or trailing
            // separator on any platform.
            var separator = new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            monitor.SetMessageTemplate("Scanning files");
            foreach (var iteration in dirIterator.Execute(monitor.Parameter.SourceDirectory, DirectoryIterator.FileType.File, monitor.Parameter.SourceFilter, monitor.Parameter.ScanSourceSubDirecties))
            {
                if (monitor.Running == false)
                {
                    break;
                }

                var fileName = "";
                // With no source directory there is no prefix to strip, so the name is kept
                // exactly as the iterator gives it.
                if (string.IsNullOrWhiteSpace(monitor.Parameter.SourceDirectory))
                {
                    fileName = iteration.Name;
                }
                else
                {
                    // Relies on each name starting with SourceDirectory. For directory C:\data and
                    // name C:\data\sub\a.csv, removing seven characters leaves \sub\a.csv, and
                    // trimming gives sub\a.csv.
                    fileName = iteration.Name.Remove(0, monitor.Parameter.SourceDirectory.Length).Trim(separator);
                }
                result.Add(fileName);
            }

            monitor.Result = new PreviewFindFilesResult
            {
                Files = result
            };
            monitor.SetMessageTemplate(nameof(Strings.Processed));
        }


        public void Abandon()
        {
        }
    }
}
