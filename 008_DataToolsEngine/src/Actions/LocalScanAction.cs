/*
 * Defines the parameters, result and action for a local scan run under the async worker. Execute
 * sets a start message and then a done message, and stores an empty LocalScanResult. Initialise
 * and Abandon do nothing.
 */
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;

namespace DataTools.Engine.Actions
{
    internal class LocalScanParams
    {
        public string? ProgramFilesDirectory { get; set; }

        public string? ProgramDataDirectory { get; set; }

        public string? CompanyName { get; set; }
    }

    public class LocalScanResult
    {
        public LocalScanResult()
        {
        }
    }

    internal class LocalScanAction : IAsynAction<LocalScanParams, LocalScanResult>
    {
        #region Public Methods

        public void Initialise(Monitor<LocalScanParams, LocalScanResult> monitor)
        {
        }

        public void Execute(Monitor<LocalScanParams, LocalScanResult> monitor)
        {
            monitor.SetMessageTemplate("Starting task");

            monitor.SetMessageTemplate("Done");

            monitor.Result = new LocalScanResult();
        }

        public void Abandon()
        {
        }

        #endregion Public Methods
    }
}
