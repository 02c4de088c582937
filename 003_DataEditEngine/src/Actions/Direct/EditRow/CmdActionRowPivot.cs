/*
 * Transposes rows into columns: each source row in the chosen range becomes a column of a staging
 * table, with that row's cells running down it. ExecuteAsync first fills the staging table, then
 * writes it back into the source table between BeginCapture and EndCapture and keeps the resulting
 * edit capture. Execute must run afterwards to turn that capture and the row count into a result.
 * A compiled filter can split the rows into groups, each transposed into its own block stacked
 * below the previous one. An optional header column names the destination columns instead of
 * supplying a cell.
 */
using System;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.FilterFrame.Compiled.Interface;
using WelmeLio.ApplicationCore.Boot;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.TextTable.Implementation.TableRecord;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;

namespace DataEdit.Engine.Actions.Direct.EditRow
{
  /// <summary>Direct action that pivots each source row into a destination column.</summary>
  public class CmdActionRowPivot : CmdActionAsyncInlineBase
  {
    /// <summary>
    /// Set at the end of ExecuteAsync and read by Execute; while it stays null, Execute reports
    /// that no rows were pivoted.
    /// </summary>
    private IEditCapture _editCapture;
    /// <summary>
    /// Counts every scanned row, including break rows that KeepBreakRow leaves out of the output.
    /// </summary>
    private int _rowsPivoted;

    /// <summary>Initializes a new instance of the CmdActionRowPivot type.</summary>
    public CmdActionRowPivot()
    {
      ApplyScope = EditScope.Document;
    }

    /// <summary>Gets or sets the apply scope.</summary>
    public EditScope ApplyScope { get; set; }

    /// <summary>Gets or sets the header column.</summary>
    public WelmeLio.Core.TextTable.Storage.TextStoreEditable.Column HeaderColumn { get; set; }

    /// <summary>Gets or sets the row break on.</summary>
    public IFilterCompiled RowBreakOn { get; set; }

    /// <summary>Gets or sets the keep break row.</summary>
    public bool KeepBreakRow { get; set; }

    /// <summary>Executes the action asynchronously.</summary>
    /// <param name="context">Action context.</param>
    /// <param name="objParams">Action parameters.</param>
    /// <param name="monitor">Progress monitor.</param>
    public override void ExecuteAsync(ActionContext context, object objParams, IMonitor monitor)
    {
      if (ActionHelper.CheckContextViewAsync(context) == false)
        return;
      WelmeLio.Core.TextTable.Storage.TextStoreEditable.Table tableSource = context.Presenter.DocumentView.DataView.Source;
      int workCount = 0;
      int rowStart, rowEnd;
      // rowDest is the first staging row of the current group, columnDestMax is the tallest column
      // written in that group, and columnNextDest is the next positional column to fill when
      // HeaderColumn is null.
      int rowDest = 0;
      int columnDestMax = 0;
      int columnNextDest = 0;
      RecordTable tableStage = new RecordTable();
      if (ApplyScope == EditScope.Selection)
      {
        rowStart = context.Presenter.Selection.Bounds.TopRow;
        rowEnd = context.Presenter.Selection.Bounds.BottomRow;
      }
      else
      {
        rowStart = 0;
        rowEnd = tableSource.Rows.Count - 1;
      }
      monitor.Initialise("Row Pivot", rowEnd - rowStart + 1);
      monitor.SetMessageTemplate("Pivoting row <%TaskPosition%> of <%TaskSize%>");
      workCount = 0;
      while (rowStart <= rowEnd && monitor.Running)
      {
        WelmeLio.Core.TextTable.Storage.TextStoreEditable.Row rowSource = tableSource.Rows[rowStart];
        // With no RowBreakOn, every row is an ordinary row; a matching row still becomes a column
        // only when KeepBreakRow is set, and it closes the current group either way.
        bool breakOnRow = RowBreakOn?.IsRowMatch(rowSource, rowStart) ?? false;
        bool columnThisRow = breakOnRow ? KeepBreakRow : true;
        int iDestColumn = 0;
        if (columnThisRow)
        {
          WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn columnDestNew;

          if (HeaderColumn == null)
          {
            // Without a header column, columns are reused by position, so after a break the next
            // group writes into column 0 again, below the previous group.
            columnDestNew = EnsureColumnCapacity(tableStage, columnNextDest);
            columnNextDest++;
          }
          else
          {
            // Without grouping, each row adds a column named by its header cell; with grouping,
            // the column goes through AddIfMissing instead of Add.
            if (RowBreakOn == null)
              columnDestNew = tableStage.Columns.Add(rowSource[HeaderColumn], null);
            else
              columnDestNew = tableStage.Columns.AddIfMissing(rowSource[HeaderColumn]);
          }
          for (int iSourceColumn = 0; iSourceColumn < tableSource.Columns.Count; iSourceColumn++)
          {
            var columnSource = tableSource.Columns[iSourceColumn];
            // The header column's own value names the destination column, so that column is
            // skipped and takes no staging row.
            if (HeaderColumn == null || columnSource.ID != HeaderColumn.ID)
            {
              var cellSource = rowSource[columnSource];
              // Each non-header cell goes to the next staging row of the group; for example, 3
              // source columns and no header fill rows rowDest to rowDest+2 of this row's column.
              var rowDestCapacity = EnsureRowCapacity(tableStage, rowDest + iDestColumn);
              rowDestCapacity[columnDestNew] = cellSource;
              iDestColumn++;
            }
          }
          columnDestMax = Math.Max(iDestColumn, columnDestMax);
        }
        if (breakOnRow)
        {
          // The next group starts below the tallest column of this one; a group whose columns hold
          // 2 cells each moves rowDest down by 2.
          rowDest += columnDestMax;
          columnNextDest = 0;
          columnDestMax = 0;
        }
        _rowsPivoted++;
        workCount++;
        monitor.UpdateProgress(workCount + 1);
        rowStart++;
      }
      monitor.Initialise("Row Pivot");
      monitor.SetMessageTemplate("Preparing changes");
      // All changes to the source table from here until EndCapture are gathered into one capture,
      // which Execute wraps in an ActionCaptureGridChange.
      tableSource.BeginCapture();
      if (ApplyScope == EditScope.Selection)
      {
        // Selection scope: delete selection, add destination columns, insert source rows.
        WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation.CellIteratorSource iteratorSelection = new CellIteratorSource(tableSource, context.Presenter.Selection.Bounds);
        // Selection scope removes the selected rows, widens the table to the staging column count,
        // and later inserts the staging rows starting at the old top row, pushing the rows below
        // down.
        tableSource.RowsDelete(iteratorSelection);
        tableSource.ColumnsExpandCount(tableStage.Columns.Count);
        rowDest = context.Presenter.Selection.Bounds.TopRow;
      }
      else
      {
        // Document scope: replace entire table.
        if (tableStage.Rows.Count < tableSource.Rows.Count)
        {
          // Document scope first removes source rows beyond the staging row count, so no old rows
          // remain below the pivoted data.
          WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation.CellIteratorSource iteratorTrim = WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation.CellIteratorSource.FromRows(tableSource, tableStage.Rows.Count, tableSource.Rows.Count - 1);
          tableSource.RowsDelete(iteratorTrim);
        }
        // The columns are replaced with the staging ones, and rows are then overwritten from index
        // 0, with more appended when the staging table is taller.
        tableSource.ColumnsSetFrom(tableStage.Columns);
        rowDest = 0;
      }
      monitor.Initialise("Row Pivot", tableStage.Rows.Count);
      monitor.SetMessageTemplate("Applying changes <%TaskPosition%> of <%TaskSize%>");
      workCount = 0;
      monitor.UpdateProgress(workCount + 1);
      for (int iRowStage = 0; iRowStage < tableStage.Rows.Count && monitor.Running; iRowStage++)
      {
        WelmeLio.Core.TextTable.Storage.Shared.Storage.DataRow rowStage = tableStage.Rows[iRowStage];
        WelmeLio.Core.TextTable.Storage.TextStoreEditable.Row rowTarget;
        if (ApplyScope == EditScope.Selection)
          rowTarget = ExpandRowCapacity(tableSource, rowDest);
        else
          rowTarget = EnsureRowCapacity(tableSource, rowDest);
        for (int iColumnStage = 0; iColumnStage < tableStage.Columns.Count; iColumnStage++)
          rowTarget[iColumnStage] = rowStage[iColumnStage];
        monitor.UpdateProgress(workCount + 1);
        workCount++;
        rowDest++;
      }
      _editCapture = tableSource.EndCapture();
    }

    /// <summary>Gets the action capture.</summary>
    /// <param name="context">Action context.</param>
    /// <param name="objParams">Action parameters.</param>
    /// <returns>Action capture value.</returns>
    public override ActionCapture Execute(ActionContext context, object objParams)
    {
      // A capture exists only once ExecuteAsync has reached its end, and a positive count shows
      // that rows were scanned.
      if (_editCapture != null && _rowsPivoted > 0)
      {
        CellSelection sel = context.Presenter.Selection;
        ResultMessage = $"{_rowsPivoted} row(s) pivoted";
        ResultLevel = MessageLevel.Success;
        return new ActionCaptureGridChange(this, context, sel, _editCapture);
      }
      else
      {
        ResultMessage = "No rows pivoted";
        return null;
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
      if (context.Presenter.DocumentView.DataView.Rows.Count == 0)
        return false;
      return true;
    }

    /// <summary>
    /// Inserts a fresh row at destRow instead of reusing one, so existing rows from that index
    /// onward move down; selection scope uses this.
    /// </summary>
    private static WelmeLio.Core.TextTable.Storage.TextStoreEditable.Row ExpandRowCapacity(WelmeLio.Core.TextTable.Storage.TextStoreEditable.Table stageTable, int destRow)
    {
      stageTable.Rows.Insert(destRow, stageTable.CreateRow());
      return (stageTable.Rows[destRow]);
    }
    /// <summary>
    /// Appends empty rows until destRow exists, then returns it; with 3 rows and destRow 5, it adds
    /// rows 3, 4 and 5.
    /// </summary>
    private static WelmeLio.Core.TextTable.Storage.TextStoreEditable.Row EnsureRowCapacity(WelmeLio.Core.TextTable.Storage.TextStoreEditable.Table stageTable, int destRow)
    {
      while (destRow >= stageTable.Rows.Count)
        stageTable.Rows.Add(stageTable.CreateRow());
      return (stageTable.Rows[destRow]);
    }

    /// <summary>
    /// Adds columns with empty names until index destColumn exists, then returns that column.
    /// </summary>
    private static WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn EnsureColumnCapacity(RecordTable stageTable, int destColumn)
    {
      while (destColumn >= stageTable.Columns.Count)
        stageTable.Columns.Add(string.Empty, null);
      return (stageTable.Columns[destColumn]);
    }

    private static WelmeLio.Core.TextTable.Implementation.TableRecord.RecordRow EnsureRowCapacity(RecordTable stageTable, int destRow)
    {
      while (destRow >= stageTable.Rows.Count)
        stageTable.Rows.Add(stageTable.CreateRow());
      return (stageTable.Rows[destRow]);
    }
  }
}
