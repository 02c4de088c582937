/*
 * Starts a background local scan by packing the program files directory, program data directory
 * and company name into a LocalScanParams and handing it to Messenger.Start with LocalScanAction;
 * the tracker it returns is returned to the caller.
 */
using static WelmeLio.Core.Architecture.Background;
using WelmeLio.Core.Architecture.Interface;
using System;

namespace DataTools.Engine.Actions
{
    public class AsyncExchange
    {
        public static ITracker<LocalScanResult> StartLocalScan(string programFilesDirectory, string programDataDirectory, string companyName,
            Action<ITracker<LocalScanResult>> actComplete)
        {
            var localScanParams = new LocalScanParams
            {
                ProgramFilesDirectory = programFilesDirectory,
                ProgramDataDirectory = programDataDirectory,
                CompanyName = companyName
            };

            // actComplete is passed unchanged to Messenger.Start together with the parameters.
            return Messenger.Start<LocalScanAction, LocalScanParams, LocalScanResult>(localScanParams, actComplete);
        }
    }
}
