/*
 * Builds a summary table of a view in the background: counts, filled and empty cells with
 * percentages, and type-dependent minimum, maximum, average and total. With no change-of columns,
 * Execute runs the total mode, keeping one record per view column over all its cells. Otherwise it
 * groups rows by the values of the change-of columns and summarises one chosen column per group.
 * The record dictionary then gets its percentages, SummaryTable_Create lays out the columns for
 * the summarised type, and SummaryTable_Update writes one row per record. Execute sets the view
 * and culture fields before any helper reads them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DataEdit.Engine.SummaryFrame.Helper;
using DataEdit.Engine.SummaryFrame.Model;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;
using System.Threading;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using System.Globalization;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataEdit.Engine.Actions.AsyncView
{
 public class SummaryCalculateAction:IAsynAction<SummaryCalculateParams,SummaryCalculateResult>
 {
  private View _viewSource;
  private CultureInfo _ciCalcRegion;

  public void Initialise(Monitor<SummaryCalculateParams,SummaryCalculateResult> monitor) { }
  public void Execute(Monitor<SummaryCalculateParams,SummaryCalculateResult> monitor)
  {
   Dictionary<RowKey,SummaryRecord> dictChangeOfMap;
   Table result = null;
   _viewSource = monitor.Parameter.Source;
   // The culture is used both to read cell values and to format the output numbers.
   _ciCalcRegion = monitor.Parameter.Region ?? CultureInfo.CurrentCulture;
   // An empty view, or one without columns, produces a null result.
   if (_viewSource.Columns.Count > 0 && _viewSource.Rows.Count > 0)
   {
    //calculate summary for each column
    monitor.SetMessageTemplate("Summary - Searching");
    if (monitor.Parameter.ColumnsChangeOf == null || monitor.Parameter.ColumnsChangeOf.Length == 0)
    {
     dictChangeOfMap = SummaryTable_CalculateTotal(monitor.Parameter.TypeSummarise,monitor);
    }
    else
    {
     //Summarise by ChangeOf
     dictChangeOfMap = SummaryTable_Calculate(
      monitor.Parameter.ColumnsChangeOf,
      monitor.Parameter.ColumnSumarise,
      monitor.Parameter.TypeSummarise,
      monitor);
    }
    monitor.SetMessageTemplate("Summary - Compiling");
    // If the scan was cancelled, the partial records are discarded and Result stays null.
    if (monitor.Running)
    {
     result = SummaryTable_Create(monitor.Parameter.ColumnsChangeOf,monitor.Parameter.TypeSummarise);
     SummaryTable_Update(monitor.Parameter.TypeSummarise,dictChangeOfMap,result);
    }
   }
   monitor.Result = new SummaryCalculateResult { Result = result };
   monitor.SetMessageTemplate("Summary - Complete");
  }
  public void Abandon() { }

  /// <summary>
  /// The key columns come first: copies of the change-of columns prefixed with "For: ", or "#" and
  /// "Column" in total mode. Six count columns follow, then extra columns chosen by the summarised
  /// type. Boolean and any type not listed get no extra columns.
  /// </summary>
  private Table SummaryTable_Create(Column[] acolChangeOf,TextType stSummarise)
  {
   Table tableSummary = new Table();
   tableSummary.Columns.BeginEdit();
   if (acolChangeOf != null && acolChangeOf.Length > 0)
   {
    foreach (Column col in acolChangeOf)
    {
     tableSummary.Columns.AddCopy("For: " + col.DisplayName(),col);
    }
   }
   else {
    // SummaryTable_Update writes key values into the leading columns by position. These columns
    // must therefore match the count and order of the values in each RowKey.
    tableSummary.Columns.Add("#",TextType.Int64);
    tableSummary.Columns.Add("Column",TextType.String);
   }
   tableSummary.Columns.Add("Count",TextType.Int64);
   tableSummary.Columns.Add("Count %",TextType.Percentage);
   tableSummary.Columns.Add("Filled",TextType.Int64);
   tableSummary.Columns.Add("Filled %",TextType.Percentage);
   tableSummary.Columns.Add("Empty",TextType.Int64);
   tableSummary.Columns.Add("Empty %",TextType.Percentage);
   switch (stSummarise)
   {
    case TextType.String:
     tableSummary.Columns.Add("Minimum Length",TextType.Int64);
     tableSummary.Columns.Add("Maximum Length",TextType.Int64);
     break;
    case TextType.DateTime:
    case TextType.Date:
    case TextType.Time:
     tableSummary.Columns.Add("Minimum",stSummarise);
     tableSummary.Columns.Add("Maximum",stSummarise);
     break;
    case TextType.Int64:
    case TextType.Percentage:
     tableSummary.Columns.Add("Minimum",stSummarise);
     tableSummary.Columns.Add("Maximum",stSummarise);
     if (stSummarise == TextType.Int64)
     {
      // For Int64 the Average column takes the Percentage type; Percentage uses its own type for
      // all four.
      tableSummary.Columns.Add("Average",TextType.Percentage);
     }else					tableSummary.Columns.Add("Average",stSummarise);

     tableSummary.Columns.Add("Total",stSummarise);
     break;
    case TextType.Boolean:
     break; 	//nothing to do
   };
   tableSummary.Columns.EndEdit();
   return tableSummary;
  }
  private void SummaryTable_Update(TextType stSummarise,Dictionary<RowKey,SummaryRecord> dictChangeOfMap,Table tableSummary)
  {
   // The percentage format is used for the three % columns. The summarised type's format is used
   // for minimum, maximum, average and total.
   string format_p = SummaryHelper.MakeDataFormat(TextType.Percentage);
   string format_s = SummaryHelper.MakeDataFormat(stSummarise);
   Column colCount = tableSummary.Columns["Count"];
   Column colCountPer = tableSummary.Columns["Count %"];
   Column colFilled = tableSummary.Columns["Filled"];
   Column colFilledPer = tableSummary.Columns["Filled %"];
   Column colEmpty = tableSummary.Columns["Empty"];
   Column colEmptyPer = tableSummary.Columns["Empty %"];
   // String summaries name these columns "Minimum Length" and "Maximum Length". The null checks
   // below skip columns the type did not add.
   Column colMin = tableSummary.Columns["Minimum"] ?? tableSummary.Columns["Minimum Length"];
   Column colMax = tableSummary.Columns["Maximum"] ?? tableSummary.Columns["Maximum Length"];
   Column colAvg = tableSummary.Columns["Average"];
   Column colTotal = tableSummary.Columns["Total"];

   foreach (KeyValuePair<RowKey,SummaryRecord> kvp in dictChangeOfMap)
   {
    var rowNew = tableSummary.CreateRow();
    for (int i = 0; i < kvp.Key.Values.Length; i++)
    {
     // Key values are copied by position, and a null value stays null.
     rowNew[i] = kvp.Key.Values[i] == null ? null : kvp.Key.Values[i].ToString();
    }
    rowNew[colCount] = kvp.Value.Count.ToString();
    rowNew[colCountPer] = string.Format(_ciCalcRegion,format_p,kvp.Value.CountPer);
    rowNew[colFilled] = kvp.Value.Filled.ToString();
    rowNew[colFilledPer] = string.Format(_ciCalcRegion,format_p,kvp.Value.FilledPer);
    rowNew[colEmpty] = kvp.Value.Empty.ToString();
    rowNew[colEmptyPer] = string.Format(_ciCalcRegion,format_p,kvp.Value.EmptyPer);
    if (colMin != null)
    {
     rowNew[colMin] = string.Format(_ciCalcRegion,format_s,kvp.Value.Minimum);
    }
    if (colMax != null)
    {
     rowNew[colMax] = string.Format(_ciCalcRegion,format_s,kvp.Value.Maximum);
    }
    if (colAvg != null)
    {
     rowNew[colAvg] = string.Format(_ciCalcRegion,format_s,kvp.Value.Average);
    }
    if (colTotal != null)
    {
     rowNew[colTotal] = string.Format(_ciCalcRegion,format_s,kvp.Value.Total);
    }
    tableSummary.Rows.Add(rowNew);
   }
   // All three percentage columns are renamed "%" only after every row is written. The name
   // lookups above need their distinct names.
   tableSummary.Columns.BeginEdit();
   colCountPer.Name = "%";
   colFilledPer.Name = "%";
   colEmptyPer.Name = "%";
   tableSummary.Columns.EndEdit();
  }
  /// <summary>
  /// Group mode makes one pass over the rows. Each row's key comes from the change-of columns and
  /// its value from the summarised column, and rows with equal keys share one record.
  /// </summary>
  private Dictionary<RowKey,SummaryRecord> SummaryTable_Calculate(
   Column[] acolChangeOf,
   Column colSumarise,
   TextType stSummarise,
   Monitor<SummaryCalculateParams,SummaryCalculateResult> monitor)
  {
   Dictionary<RowKey,SummaryRecord> dictChangeOfMap = new Dictionary<RowKey, SummaryRecord>();
   int calcPosition = 0;
   Type systemType = Column.ColumnTypeToSystemType(stSummarise);
   //Summarise by ChangeOf
   int rowStart = 0;
   int rowStop = _viewSource.Rows.Count - 1;
   int position = _viewSource.Rows.Count;
   monitor.Initialise(position);
   for (int iROW = rowStart; iROW <= rowStop && monitor.Running; iROW++)
   {
    var value = SummaryHelper.GetValue(_viewSource,colSumarise,iROW,stSummarise,_ciCalcRegion);
    var key = SummaryHelper.GetRowKey(_viewSource,acolChangeOf,iROW);
    SummaryRecord scan;
    if (!dictChangeOfMap.TryGetValue(key,out scan))
    {
     scan = new SummaryRecord();
     dictChangeOfMap.Add(key,scan);
    }
    if (value != null)
    {
     // A non-empty string is replaced by its length as a long, so minimum, maximum and total
     // measure length. An empty string is left as it is and still counts as filled.
     if (value is string)
     {
      string str = value as string;
      if (!string.IsNullOrEmpty(str))
      {
       value = (long) str.Length;
      }
     }
     scan.Filled++;
     // The first value seeds both minimum and maximum; later values are compared with
     // Comparer.Default.
     if (scan.Minimum == null || Comparer.Default.Compare(value,scan.Minimum) < 0)
     {
      scan.Minimum = value;
     }
     if (scan.Maximum == null || Comparer.Default.Compare(value,scan.Maximum) > 0)
     {
      scan.Maximum = value;
     }
     // The running total and average are updated after each value. For example, values 4 then 6
     // give a total of 10, 2 filled and an average of 5.
     scan.Total = scan.Total == null ? value : SummaryHelper.Add(systemType,scan.Total,value);
     scan.Average = SummaryHelper.Divide(systemType,scan.Total,scan.Filled);
    }
    else
    {
     scan.Empty++;
    }
    // Every row adds to Count, so Filled plus Empty always equals Count.
    scan.Count++;
    calcPosition++;
    monitor.UpdateProgress(calcPosition);
   }
   UpdateWeight(dictChangeOfMap);
   return dictChangeOfMap;
  }

  /// <summary>
  /// Total mode gives each view column its own record and feeds it every cell of that column.
  /// Progress advances once per row, not per cell.
  /// </summary>
  private Dictionary<RowKey,SummaryRecord> SummaryTable_CalculateTotal(TextType stSummarise,Monitor<SummaryCalculateParams,SummaryCalculateResult> monitor)
  {
   Dictionary<RowKey,SummaryRecord> dictChangeOfMap = new Dictionary<RowKey, SummaryRecord>();
   Type systemType = Column.ColumnTypeToSystemType(stSummarise);
   int rowStart = 0;
   int rowStop = _viewSource.Rows.Count - 1;
   int colStart = 0;
   int colStop = _viewSource.Columns.Count - 1;
   int position = _viewSource.Rows.Count;
   int calcPosition = 0;
   monitor.Initialise(position);

   for (int rowIndex = rowStart; rowIndex <= rowStop && monitor.Running; rowIndex++)
   {
    //calculate for each cell 
    for (int colIndex = colStart; colIndex <= colStop && monitor.Running; colIndex++)
    {
     var col = _viewSource.Columns[colIndex];
     // The key depends only on the column, so each column keeps one record across all rows.
     RowKey key = SummaryHelper.GetRowKey(col);
     SummaryRecord scan;
     if (!dictChangeOfMap.TryGetValue(key,out scan))
     {
      scan = new SummaryRecord();
      dictChangeOfMap.Add(key,scan);
     }
     var value = SummaryHelper.GetValue(_viewSource,col,rowIndex,stSummarise,_ciCalcRegion);
     if (value != null)
     {
      if (value is string)
      {
       string str = value as string;
       if (!string.IsNullOrEmpty(str))
       {
        value = (long) str.Length;
       }
      }
      scan.Filled++;
      if (scan.Minimum == null || Comparer.Default.Compare(value,scan.Minimum) < 0)
      {
       scan.Minimum = value;
      }
      if (scan.Maximum == null || Comparer.Default.Compare(value,scan.Maximum) > 0)
      {
       scan.Maximum = value;
      }
      scan.Total = scan.Total == null ? value : SummaryHelper.Add(systemType,scan.Total,value);
      scan.Average = SummaryHelper.Divide(systemType,scan.Total,scan.Filled);
     }
     else
     {
      scan.Empty++;
     }
     scan.Count++;
    }
    calcPosition++;
    monitor.UpdateProgress(calcPosition);
   }
   UpdateWeight(dictChangeOfMap);
   return dictChangeOfMap;
  }

  /// <summary>
  /// CountPer is a record's share of all counted cells, while FilledPer and EmptyPer are shares
  /// within the record. Counts of 30 and 70 give 30% and 70%, and 24 filled of 30 gives 80% filled
  /// and 20% empty. With no cells at all, no percentages are set.
  /// </summary>
  private void UpdateWeight(Dictionary<RowKey,SummaryRecord> dictChangeOfMap)
  {
   long lngTotal = dictChangeOfMap.Select(kvp => kvp.Value).Sum(change => change.Count);
   if (lngTotal > 0)
   {
    foreach (KeyValuePair<RowKey,SummaryRecord> kvp in dictChangeOfMap)
    {
     kvp.Value.CountPer = ((decimal) kvp.Value.Count / (decimal) lngTotal) * 100.0M;
     if (kvp.Value.Count > 0)
     {
      kvp.Value.FilledPer = ((decimal) kvp.Value.Filled / (decimal) kvp.Value.Count) * 100.0M;
      kvp.Value.EmptyPer = ((decimal) kvp.Value.Empty / (decimal) kvp.Value.Count) * 100.0M;
     }
    }
   }
  }
 }
}
