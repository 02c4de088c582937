/*
 * Loads a whole text source into a new in-memory Table in one pass. The schema opened from the
 * source becomes the table's columns, and each fetched row becomes a table row until the source
 * ends or the task is cancelled. The result pairs the table with the adapter's configuration and
 * is also set after cancellation, holding the rows read so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace DataEdit.Engine.Actions.AsyncExchange
{
 public class LoadFileTableParams
 {
  public IAdapter Source { get; set; }
 }
 public class LoadFileTableResult
 {
  public Table Result { get; set; }
  public IConfiguration Configuration { get; set; }
 }

 public class LoadFileTableAction:IAsynAction<LoadFileTableParams,LoadFileTableResult>
 {
  public void Initialise(Monitor<LoadFileTableParams,LoadFileTableResult> monitor) { }
  public void Execute(Monitor<LoadFileTableParams,LoadFileTableResult> monitor)
  {
   ColumnCollection colSource;
   Table table;
   Row row;
   int position = 0;
   int colLength;
   monitor.SetMessageTemplate("Loading row <%TaskPosition%>");
   using (ISource fetchSource = monitor.Parameter.Source.CreateSource())
   {
    colSource = fetchSource.OpenSchema();
    table = new Table(colSource);
    List<string> lstFetch;
    while ((lstFetch = fetchSource.FetchRowText()) != null && monitor.Running)
    {
     row = table.CreateRow();
     table.Rows.Add(row);

     // Extra fields beyond the schema are dropped, and short rows leave their last cells unset.
     // With 5 columns, a row of 7 fields fills 5 cells and a row of 3 fills 3.
     colLength = Math.Min(table.Columns.Count,lstFetch.Count);
     for (int i = 0; i < colLength; i++)
     {
      var col = colSource[i];
      row[col] = lstFetch[i];
     }
     position++;
     // Progress is the number of rows loaded; no total is set, so the message shows only the row
     // number.
     monitor.UpdateProgress(position);
    }
   }
   monitor.Result = new LoadFileTableResult { Result = table,Configuration = monitor.Parameter.Source.Configuration };
   monitor.SetMessageTemplate("Loaded");
  }
  public void Abandon() { }

 }
}
