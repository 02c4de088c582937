/*
 * Hides the view columns that hold no text in any row, in two phases over shared state.
 * ExecuteAsync scans each row and cell under a progress monitor and collects the columns that have
 * a value into _setColumnsWithData. Execute, which must run after it, hides each view column whose
 * underlying Column is missing from that set and reports how many. Cancelling the scan clears the
 * set, so Execute hides nothing.
 */
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

using System;
using System.Collections.Generic;
using System.Linq;

namespace DataEdit.Engine.Actions.Direct.GridView
{
    public class CmdActionColumnsViewHideEmpty : CmdActionAsyncBase
    {
        /// <summary>
        /// ExecuteAsync fills this and Execute reads it; it is null before a scan and after a
        /// cancelled one.
        /// </summary>
        private HashSet<Column> _setColumnsWithData;

        public CmdActionColumnsViewHideEmpty()
        {
            StructureChange = true;
        }

        public override void ExecuteAsync(ActionContext context, object objParams, IMonitor monitor)
        {
            if (!ActionHelper.CheckContextViewAsync(context))
            {
                return;
            }

            View viewUpdate = context.Presenter.DocumentView.DataView;
            int iLoop = 0;

            // A fresh set per run keeps columns found by an earlier run from carrying into this
            // one.
            _setColumnsWithData = new HashSet<Column>();

            monitor.Initialise("Hide Empty Columns", viewUpdate.Rows.Count);
            monitor.SetMessageTemplate("Scanning row <%TaskPosition%> of <%TaskSize%>");
            // The loop also ends as soon as the monitor stops running, which leaves the scan
            // incomplete.
            while (iLoop < viewUpdate.Rows.Count && monitor.Running)
            {
                var rowNow = viewUpdate.Rows[iLoop];
                foreach (var colNow in viewUpdate.Columns)
                {
                    // Null, empty and whitespace-only cells all count as empty, so a column
                    // holding only spaces gets hidden.
                    if (String.IsNullOrWhiteSpace(rowNow[colNow]))
                    {
                        continue;
                    }

                    _setColumnsWithData.Add(colNow);
                }
                iLoop++;
                monitor.UpdateProgress(iLoop + 1);
            }

            // A partial scan would miss values further down and hide columns that do hold data, so
            // its result is discarded.
            if (!monitor.Running)
            {
                _setColumnsWithData = null;
            }
        }

        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            View viewUpdate = context.Presenter.DocumentView.DataView;
            var cellSelection = context.Presenter.Selection;

            // Nothing is hidden when the scan was cancelled or every column had data, e.g. 4
            // columns all found in the set.
            if (_setColumnsWithData == null || _setColumnsWithData.Count == viewUpdate.Columns.Count)
            {
                ResultMessage = "No columns hidden";
                return null;
            }

            // With 4 columns and data seen in 3, one view column is picked here and the message
            // reads 1 columns hidden.
            var viewColumnsToHide = viewUpdate.ViewColumns.Where(col => (!_setColumnsWithData.Contains(col.Column))).ToList();

            foreach (var viewColumnToHide in viewColumnsToHide)
            {
                viewColumnToHide.Visible = false;
            }

            ResultMessage = String.Format("{0} columns hidden", viewColumnsToHide?.Count);
            ResultLevel = MessageLevel.Success;
            return null;
        }

        public static bool CanExecute(ActionContext context, object objParams)
        {
            // This requires edit rights, unlike the read checks used by the other grid-view
            // actions here.
            if (!ActionHelper.CanEditAll(context))
            {
                return false;
            }

            View viewUpdate = context.Presenter.DocumentView.DataView;
            // A view with no rows or no columns has nothing to scan.
            return viewUpdate.Columns.Count > 0 && viewUpdate.Rows.Count > 0;
        }
    }
}
