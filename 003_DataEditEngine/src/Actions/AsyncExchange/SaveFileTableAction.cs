/*
 * Writes every row of a report source to a target made by an adapter, as a background action
 * driven by a monitor that reports progress and can stop it. The parameter object carries the
 * adapter, source and view flag in, and the result hands the adapter and flag back. The target is
 * opened with the columns, given rows in order, and then closed with a flag saying whether the run
 * finished.
 */
using DataEdit.Engine.Contract;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

using DataApp.Shared.Engine.ExchangeEdit.Interface;

namespace DataEdit.Engine.Actions.AsyncExchange
{
    public class SaveFileTableParams
    {
        public IAdapter Target { get; set; }
        public IReportSource Source { get; set; }
        public bool IsView { get; set; }
    }

    public class SaveFileTableResult
    {
        public IAdapter Target { get; set; }
        public bool IsView { get; set; }
    }

    public class SaveFileTableAction : IAsynAction<SaveFileTableParams, SaveFileTableResult>
    {
        /// <summary>
        /// Does nothing; all the work happens in Execute.
        /// </summary>
        public void Initialise(Monitor<SaveFileTableParams, SaveFileTableResult> monitor){ }

        public void Execute(Monitor<SaveFileTableParams, SaveFileTableResult> monitor)
        {
            IReportSource objSource = monitor.Parameter.Source;
            ITarget objTarget = monitor.Parameter.Target.CreateTarget();

            int intOffset = 0;

            monitor.SetMessageTemplate("Saving row <%TaskPosition%>");
            monitor.Initialise(objSource.Rows.Count);

            try
            {
                objTarget.Open(objSource.Columns);

                // Progress is the count of rows written, so it reads 1 after the first row; with
                // 10 rows and a stop after 4, Close receives false.
                while(intOffset < objSource.Rows.Count && monitor.Running)
                {
                    objTarget.WriteRow(objSource.Columns, objSource.Rows[intOffset]);

                    intOffset++;
                    monitor.UpdateProgress(intOffset);
                }

                objTarget.Close(objSource.Columns, monitor.Running);
            }
            catch
            {
                // On any failure the target is closed as incomplete and the exception is rethrown,
                // so no result is set.
                if (objTarget != null)
                    objTarget.Close(objSource.Columns, false);

                throw;
            }

            // This is also reached after a stop; only the Close argument marks the output as
            // partial.
            monitor.Result = new SaveFileTableResult()
            {
                Target = monitor.Parameter.Target,
                IsView = monitor.Parameter.IsView
            };
            monitor.SetMessageTemplate("Saved");
        }

        /// <summary>
        /// Does nothing; the monitor's Running flag ends the loop instead.
        /// </summary>
        public void Abandon(){ }
    }
}
