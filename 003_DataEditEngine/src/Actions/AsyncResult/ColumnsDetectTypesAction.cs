/*
 * Guesses a data type for each column of a table by feeding a sample of rows to a TextTypeDetector
 * set up for the given culture. The sampled rows are spread evenly through the table so that
 * roughly MAX_CELL_COUNT cells are examined. Types are then collected only for the columns where
 * the detector reached a result. On cancellation the type map is returned as null, alongside the
 * source table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Detect;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using System.Globalization;

namespace DataEdit.Engine.Actions.AsyncResult
{
 public class ColumnsDetectTypesParams
 {
  public Table Source { get; set; }
  public CultureInfo Region { get; set; }
 }

 public class ColumnsDetectTypesResult
 {
  public Table Source { get; set; }
  public Dictionary<uint,TextType> ColumnTypes { get; set; }
 }

 public class ColumnsDetectTypesAction:IAsynAction<ColumnsDetectTypesParams,ColumnsDetectTypesResult>
 {
  private const int MAX_CELL_COUNT = 5000;
  public void Initialise(Monitor<ColumnsDetectTypesParams,ColumnsDetectTypesResult> monitor) { }
  public void Execute(Monitor<ColumnsDetectTypesParams,ColumnsDetectTypesResult> monitor)
  {
   TextTypeDetector detector = new TextTypeDetector(monitor.Parameter.Region);
   int position = 0;
   int blockStop = 0;
   int blockStep = 0;
   Table table = monitor.Parameter.Source;
   Dictionary<uint,TextType> dictResult = new Dictionary<uint, TextType>();
   monitor.Initialise("Auto Detect Column Types",table.Rows.Count);
   monitor.SetMessageTemplate("Scanning row <%TaskPosition%> of <%TaskSize%>");

   // For example, 10000 rows and 10 columns give a step of 500 and a stride of 20, so about 500
   // rows are sampled. A table with no columns is treated as having one.
   blockStep = (MAX_CELL_COUNT / Math.Max(table.Columns.Count,1));
   // The step is at least 100 rows. For example, 200 columns give 25, raised to 100, so a
   // 10000-row table is read every 100th row.
   blockStep = Math.Max(blockStep,100);
   blockStop = table.Rows.Count / blockStep;
   // The stride is at least 1, so a table with fewer rows than the step is scanned row by row.
   blockStop = Math.Max(blockStop,1);
   while (position < table.Rows.Count && monitor.Running)
   {
    detector.AddRow(table,position);
    position += blockStop;
    monitor.UpdateProgress(position + 1);
   }
   foreach (Column col in table.Columns)
   {
    // Columns without a detected type are left out of the map rather than given a default.
    if (detector.HasResult(col))
    {
     dictResult.Add(col.ID,detector.FetchResult(col));
    }
   }
   // Callers must accept a null ColumnTypes after cancellation.
   if (!monitor.Running)
   {
    //cancel. discard all the changes
    dictResult=null;
   }
   monitor.Result = new ColumnsDetectTypesResult { Source=table,ColumnTypes = dictResult };
   monitor.SetMessageTemplate("Detected");
  }
  public void Abandon() { }

 }
}
