/*
 * Finds rows in the document, or in the selected range, whose compared columns hold equal values,
 * and deletes them in one captured edit. ExecuteAsync only scans, filling a shared list of rows to
 * delete according to KeepRow. Execute must follow to remove those rows and return the capture.
 * Comparison keys come from a RowAccessor configured with the chosen columns, MatchCase,
 * IgnoreSymbols and the culture captured when the action was created.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.ApplicationCore.Boot;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;

namespace DataEdit.Engine.Actions.Direct.EditRow
{
  /// <summary>Direct action that finds and deletes duplicate rows using column semantics.</summary>
  public class CmdActionRowsDeleteDuplicate : CmdActionAsyncBase
  {
    /// <summary>
    /// Filled by ExecuteAsync and consumed by Execute; it is cleared when the scan is cancelled, so
    /// a stopped scan deletes nothing.
    /// </summary>
    private readonly List<Row> _listRowsDelete = new List<Row>();
    /// <summary>
    /// Captured once per instance, so a culture change after construction does not affect
    /// comparisons.
    /// </summary>
    private readonly CultureInfo _ciCalcRegion = CultureInfo.CurrentCulture;

    /// <summary>Initializes a new instance of the CmdActionRowsDeleteDuplicate type.</summary>
    public CmdActionRowsDeleteDuplicate()
    {
      ApplyScope = EditScope.Document;
      KeepRow = RowPreservation.First;
      MatchCase = false;
      IgnoreSymbols = false;
    }

    /// <summary>Gets or sets the apply scope.</summary>
    public EditScope ApplyScope { get; set; }
    /// <summary>Gets or sets the keep row.</summary>
    public RowPreservation KeepRow { get; set; }
    /// <summary>Gets or sets the match case.</summary>
    public bool MatchCase { get; set; }
    /// <summary>Gets or sets the ignore symbols.</summary>
    public bool IgnoreSymbols { get; set; }

    /// <summary>Executes the action asynchronously.</summary>
    /// <param name="context">Action context.</param>
    /// <param name="objParams">Action parameters.</param>
    /// <param name="monitor">Progress monitor.</param>
    public override void ExecuteAsync(ActionContext context, object objParams, IMonitor monitor)
    {
      if (ActionHelper.CheckContextViewAsync(context) == false)
        return;
      var viewActive = context.Presenter.DocumentView.DataView;
      WelmeLio.Core.TextTable.Storage.TextStoreEditable.Column[] arrayColumns = objParams.GetParameter<WelmeLio.Core.TextTable.Storage.TextStoreEditable.Column[]>(null);
      int iRowsStart, iRowsEnd;
      int workCount = 0;
      // When no columns are passed, every column of the view takes part in the comparison.
      if (arrayColumns == null || arrayColumns.Length == 0)
        arrayColumns = viewActive.Columns.ToArray();
      // All rows share this accessor, so every key is built with the same columns and text
      // options.
      RowAccessor rowAccessor = new RowAccessor(arrayColumns, MatchCase, IgnoreSymbols, _ciCalcRegion);
      if (ApplyScope == EditScope.Selection)
      {
        iRowsStart = context.Presenter.Selection.Bounds.TopRow;
        iRowsEnd = context.Presenter.Selection.Bounds.BottomRow;
      }
      else
      {
        iRowsStart = 0;
        iRowsEnd = viewActive.Rows.Count - 1;
      }
      monitor.Initialise("Delete Duplicate Rows", iRowsEnd - iRowsStart + 1);
      monitor.SetMessageTemplate("Scanning row <%TaskPosition%> of <%TaskSize%>");
      // Each branch stops early once the monitor stops running, and progress counts the rows
      // scanned.
      switch (KeepRow)
      {
        case RowPreservation.First:
          // HashSet.Add returns false for a key already seen, so every occurrence after the first
          // is queued and the first is kept.
          HashSet<RowCompRef> setHashFirst = new HashSet<RowCompRef>();
          for (int iRow = iRowsStart; iRow <= iRowsEnd && monitor.Running; iRow++)
          {
            WelmeLio.Core.TextTable.Storage.TextStoreEditable.Row dataRow = viewActive.Rows[iRow];
            RowCompRef refRow = new RowCompRef(rowAccessor, dataRow);
            if (!setHashFirst.Add(refRow))
              _listRowsDelete.Add(dataRow);
            monitor.UpdateProgress(workCount += 1);
          }
          break;
        case RowPreservation.Last:
          HashSet<RowCompRef> setHashLast = new HashSet<RowCompRef>();
          // Scanning backwards adds the last occurrence first, so it survives and the earlier
          // copies are queued.
          for (int iRow = iRowsEnd; iRow >= iRowsStart && monitor.Running; iRow--)
          {
            WelmeLio.Core.TextTable.Storage.TextStoreEditable.Row dataRow = viewActive.Rows[iRow];
            RowCompRef refRow = new RowCompRef(rowAccessor, dataRow);
            if (!setHashLast.Add(refRow))
              _listRowsDelete.Add(dataRow);
            monitor.UpdateProgress(workCount += 1);
          }
          break;
        case RowPreservation.None:
          Dictionary<RowCompRef, WelmeLio.Core.TextTable.Storage.TextStoreEditable.Row> dictRows = new Dictionary<RowCompRef, WelmeLio.Core.TextTable.Storage.TextStoreEditable.Row>();
          for (int iRow = iRowsStart; iRow <= iRowsEnd && monitor.Running; iRow++)
          {
            WelmeLio.Core.TextTable.Storage.TextStoreEditable.Row dataRow = viewActive.Rows[iRow];
            RowCompRef refRow = new RowCompRef(rowAccessor, dataRow);
            // Every member of a duplicated group is deleted. The dictionary holds the first row
            // until its first duplicate queues it, and the entry is then set to null so that row
            // is queued only once. For rows A, B, A, A, the second A queues rows 0 and 2, the
            // third A queues row 3, and B stays.
            if (dictRows.TryGetValue(refRow, out WelmeLio.Core.TextTable.Storage.TextStoreEditable.Row refOriginal))
            {
              // Duplicate found; queue the original once, then the current row
              if (refOriginal != null)
                _listRowsDelete.Add(refOriginal);
              _listRowsDelete.Add(dataRow);
              dictRows[refRow] = null;
            }
            else
              // First occurrence is remembered
              dictRows.Add(refRow, dataRow);
            monitor.UpdateProgress(workCount += 1);
          }
          break;
      }
      if (!monitor.Running)
        _listRowsDelete.Clear();
    }

    /// <summary>Gets the action capture.</summary>
    /// <param name="context">Action context.</param>
    /// <param name="objParams">Action parameters.</param>
    /// <returns>Action capture value.</returns>
    public override ActionCapture Execute(ActionContext context, object objParams)
    {
      if (_listRowsDelete.Count == 0)
      {
        ResultMessage = "No rows deleted";
        return null;
      }
      else
      {
        var viewActive = context.Presenter.DocumentView.DataView;
        var selectionCurrent = context.Presenter.Selection;
        viewActive.Source.BeginCapture();
        // The queued rows are removed in one call between BeginCapture and EndCapture, so the
        // whole deletion becomes a single capture.
        viewActive.Rows.RemoveBlock(_listRowsDelete);
        ResultMessage = $"{_listRowsDelete.Count} rows deleted";
        ResultLevel = MessageLevel.Success;
        return new ActionCaptureGridChange(this, context, selectionCurrent, viewActive.Source.EndCapture());
      }
    }
    /// <summary>Determines whether the action can execute.</summary>
    /// <param name="context">Action context.</param>
    /// <param name="objParams">Action parameters.</param>
    /// <returns>True when the action can execute; otherwise, false.</returns>
    public static bool CanExecute(ActionContext context, object objParams)
    {
      if (ActionHelper.CanEditAll(context) == false)
        return false;
      var viewActive = context.Presenter.DocumentView.DataView;
      WelmeLio.Core.TextTable.Storage.TextStoreEditable.Column[] arrayColumns = objParams.GetParameter<WelmeLio.Core.TextTable.Storage.TextStoreEditable.Column[]>(null);
      // Without explicit columns, the view needs both columns and rows; with them, only rows are
      // checked.
      if (arrayColumns == null || arrayColumns.Length == 0)
        return (viewActive.Columns.Count <= 0 || viewActive.Rows.Count <= 0) ? false : true;
      else
        return viewActive.Rows.Count <= 0 ? false : true;
    }

  }
}
