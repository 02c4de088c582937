/*
 * Builds the summary records that a graph is drawn from. Execute groups every row of the source
 * view by the value of a group-by column, optionally banded, and keeps per-group counts, minimum,
 * maximum, total and average of a second column. The groups are then shaped for the graph type.
 * Plot data is sorted and averaged down to at most 1000 points, line and bar data is trimmed to
 * 100 records, and pie data to 15, with surplus groups folded into an 'Other' record. The view and
 * culture live in fields that Execute sets and the calculation pass reads.
 */
using DataEdit.Engine.SummaryFrame;
using DataEdit.Engine.SummaryFrame.Constant;
using DataEdit.Engine.SummaryFrame.Helper;
using DataEdit.Engine.SummaryFrame.Model;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DataEdit.Engine.Actions.AsyncView;

/// <summary>
/// Calculate graph data
/// </summary>
public class GraphCalculateAction : IAsynAction<GraphCalculateParams, GraphCalculateResult>
{
    /// <summary>
    /// Both fields are set by Execute before GraphData_Calculate reads them, so the calculation
    /// pass cannot be run on its own.
    /// </summary>
    private View _viewSource;
    private CultureInfo _ciCalcRegion;

    public void Initialise(Monitor<GraphCalculateParams, GraphCalculateResult> monitor)
    {

    }

    public void Execute(Monitor<GraphCalculateParams, GraphCalculateResult> monitor)
    {
        Dictionary<IComparable,GraphRecord> dictResults = null;
        List<GraphRecord> listSummarys = null;
        bool shouldBand = ShouldBand(monitor.Parameter);

        _viewSource = monitor.Parameter.Source;
        // A null Region falls back to the current culture for reading values.
        _ciCalcRegion = monitor.Parameter.Region ?? CultureInfo.CurrentCulture;

        // Data stays null when there are no columns or no rows, or when the run is stopped during
        // the calculation.
        if (_viewSource.Columns.Count > 0
            && _viewSource.Rows.Count > 0)
        {
            monitor.SetMessageTemplate("Summary - Searching");
            dictResults = GraphData_Calculate(monitor.Parameter, shouldBand, monitor);
            monitor.SetMessageTemplate("Summary - Compiling");

            if (monitor.Running)
            {
                // A graph type not listed here leaves Data null.
                switch (monitor.Parameter.GraphType)
                {
                    case GraphType.Plot:
                        listSummarys = GraphData_Average(monitor, dictResults, 1000);
                        break;
                    case GraphType.Line:
                    case GraphType.Bar:
                        listSummarys = GraphData_Trim(monitor.Parameter, monitor, dictResults, 100);
                        break;
                    case GraphType.Pie:
                        listSummarys = GraphData_Trim(monitor.Parameter, monitor, dictResults, 15);
                        break;
                }
            }
        }

        monitor.Result = new GraphCalculateResult()
        {
            Data = listSummarys
        };

        monitor.SetMessageTemplate("Summary - Complete");
    }

    public void Abandon()
    {

    }

    /// <summary>
    /// Average the points down to the target size
    /// </summary>
    /// <param name="monitor">Progress</param>
    /// <param name="dictResults">Calculation</param>
    /// <param name="targetSize">Target size</param>
    private List<GraphRecord> GraphData_Average(Monitor<GraphCalculateParams, GraphCalculateResult> monitor, Dictionary<IComparable,GraphRecord> dictResults, int targetSize)
    {
        List<GraphRecord> listSorted;
        List<GraphRecord> listPassThrough;
        int intFrom;
        int intTo;

        listSorted = dictResults.Values.Where(rec => rec.HasData())
                                        .ToList();
        listSorted.Sort((left, right) => Comparer.Default.Compare(left.Value, right.Value));

        // When there are no more points than the target, the sorted records are returned without
        // averaging.
        if (targetSize >= listSorted.Count)
        {
            return listSorted;
        }

        List<GraphRecord> listReturn = new List<GraphRecord>(targetSize);

        // Example: 2500 records reduced to 1000 give a group size of 2.5. Slot 0 takes indexes 0
        // to 1 (floor 2.5 = 2) and slot 1 takes 2 to 4 (floor 5.0 = 5), so slots alternate between
        // two and three records.
        double dGroupSize = (double)listSorted.Count / targetSize;

        List<GraphRecord> listAverage = new List<GraphRecord>();
        for (int i = 0; i < targetSize; i++)
        {
            intFrom = (int)Math.Floor(i * dGroupSize);
            intTo = (int)Math.Floor((i + 1) * dGroupSize);

            // Clamps the last slot so floating-point rounding cannot index past the end of the
            // list.
            if (intTo > listSorted.Count)
            {
                intTo = listSorted.Count;
            }

            // Keeps each slot at least one record wide, so the averages below always have input.
            if (intTo <= intFrom)
            {
                intTo = intFrom + 1;
            }

            for (int j = intFrom; j < intTo; j++)
            {
                listAverage.Add(listSorted[j]);
            }

            // Average all the points into one
            GraphRecord recData = new GraphRecord(listAverage.Average(rec => rec.Value.ToDouble()))
            {
                Filled = (long)listAverage.Average(rec => rec.Filled),
                Empty = (long)listAverage.Average(rec => rec.Empty),
                Count = (long)listAverage.Average(rec => rec.Count),
                Minimum = listAverage.Average(rec => rec.Minimum.ToDouble()),
                Maximum = listAverage.Average(rec => rec.Maximum.ToDouble()),
                Total = listAverage.Average(rec => rec.Total.ToDouble()),
                Average = listAverage.Average(rec => rec.Average.ToDouble())
            };

            listReturn.Add(recData);
            // The buffer is reused for the next slot, so it must be cleared after each record is
            // built.
            listAverage.Clear();
        }

        return listReturn;
    }

    private List<GraphRecord> GraphData_Trim(
        GraphCalculateParams graphParams,
        Monitor<GraphCalculateParams, GraphCalculateResult> monitor,
        Dictionary<IComparable, GraphRecord> dictResults,
        int topN)
    {
        SummaryCalculation summaryCalculation = monitor.Parameter.SummaryCalculation;
        List<GraphRecord> listSummarys = null;
        // Groups without data are dropped before sorting and trimming.
        listSummarys = dictResults.Values.Where(rec => rec.HasData())
                                                .ToList();

        // Sort the list of records by calculation column
        switch (monitor.Parameter.GraphType)
        {
            case GraphType.Plot:
                listSummarys.Sort((left, right) => Comparer.Default.Compare(left.Value, right.Value));
                return listSummarys;
            case GraphType.Line:
            case GraphType.Bar:
                listSummarys.Sort((left, right) => Comparer.Default.Compare(left.Value, right.Value));
                break;
            case GraphType.Pie:
                // Pie slices are ordered by the chosen summary value, ascending. Line and bar
                // records keep group-value order.
                listSummarys.Sort((left, right) => Comparer.Default.Compare(
                    GraphHelper.GetSummaryValue(left, summaryCalculation),
                    GraphHelper.GetSummaryValue(right, summaryCalculation)));
                break;
        }
        // Only keep the top N, and move the rest into 'Other'
        if (listSummarys.Count > topN)
        {
            Type systemType = Column.ColumnTypeToSystemType(graphParams.TypeSumarise);
            GraphRecord recOther = new GraphRecord("Other");

            recOther.Label = "Other";

            int i = 0;
            HashSet<IComparable> hashTop;
            GraphRecord recordSummary;

            // The topN - 1 records with the highest summary value keep their own entries, and
            // 'Other' is appended after them. Example: 20 pie groups with topN 15 keep 14 and fold
            // 6 into 'Other'.
            hashTop = listSummarys.OrderByDescending(rec => GraphHelper.GetSummaryValue(rec, summaryCalculation))
                                        .Take(topN - 1)
                                        .Select(rec => rec.Value)
                                        .ToHashSet();

            // Records are removed in place, so i only advances past kept ones, and kept records
            // stay in their sorted order.
            while (i < listSummarys.Count)
            {
                recordSummary = listSummarys[i];
                if (hashTop.Contains(recordSummary.Value))
                {
                    i++;
                    continue;
                }
                else
                {
                    // Counts are summed into 'Other'. Its minimum and maximum follow the folded
                    // records' group values, and its average is rebuilt from the running total and
                    // filled count after each merge.
                    recOther.Filled += recordSummary.Filled;
                    recOther.Empty += recordSummary.Empty;
                    recOther.Count += recordSummary.Count;

                    if (recOther.Minimum == null
                        || Comparer.Default.Compare(recordSummary.Value, recOther.Minimum) < 0)
                    {
                        recOther.Minimum = recordSummary.Value;
                    }
                    if (recOther.Maximum == null
                        || Comparer.Default.Compare(recordSummary.Value, recOther.Maximum) > 0)
                    {
                        recOther.Maximum = recordSummary.Value;
                    }

                    recOther.Total = recOther.Total == null ? recordSummary.Total : SummaryHelper.Add(systemType, recOther.Total, recordSummary.Total);

                    recOther.Average = SummaryHelper.Divide(systemType, recOther.Total, recOther.Filled);

                    listSummarys.RemoveAt(i);
                }
            }

            listSummarys.Add(recOther);
        }

        return listSummarys;
    }

    private Dictionary<IComparable, GraphRecord> GraphData_Calculate(
        GraphCalculateParams graphParams,
        bool bandGroup,
        Monitor<GraphCalculateParams, GraphCalculateResult> monitor)
    {
        Dictionary<IComparable, GraphRecord> dictResults = new Dictionary<IComparable, GraphRecord>();
        GraphRecord recordGroup;
        int i = 0;

        // Column text types are mapped to system types so that banding and the Add and Divide
        // helpers know how to treat the values.
        Type systemTypeGroup = Column.ColumnTypeToSystemType(graphParams.TypeGroupBy);
        Type systemTypeValue = Column.ColumnTypeToSystemType(graphParams.TypeSumarise);

        int iFrom = 0;
        int iTo = _viewSource.Rows.Count - 1;
        int count = _viewSource.Rows.Count;
        monitor.Initialise(count);

        // Format string for group labels, built from the group-by type and the date band. Labels
        // are only set for non-plot graphs.
        string strFormatGroupName = GraphHelper.MakeDataFormat(graphParams.TypeGroupBy, graphParams.BandGroupDate ?? BandDateTime.NotSet);

        for (int r = iFrom; r <= iTo && monitor.Running; r++)
        {
            // A row whose group-by value does not read as an IComparable, for example null, joins
            // no group, though progress still advances.
            if (SummaryHelper.GetValue(
                    _viewSource,
                    graphParams.ColumnGroupBy,
                    r,
                    graphParams.TypeGroupBy,
                    _ciCalcRegion) is IComparable groupValue)
            {
                IComparable groupKey = groupValue;
                if (bandGroup)
                {
                    // Banding maps nearby values onto a shared key; ShouldBand only returns true
                    // when BandGroupNumeric holds a value, and a missing BandGroupDate counts as
                    // NotSet.
                    groupKey = GraphHelper.Band(systemTypeGroup, groupValue, graphParams.BandGroupDate ?? BandDateTime.NotSet, graphParams.BandGroupNumeric.Value) as IComparable;
                }
                if (!dictResults.TryGetValue(groupKey, out recordGroup))
                {
                    recordGroup = new GraphRecord(groupKey);
                    if (graphParams.GraphType != GraphType.Plot)
                    {
                        recordGroup.Label = string.Format(strFormatGroupName, groupKey);
                    }
                    dictResults.Add(groupKey, recordGroup);
                }

                object objValue;
                objValue = SummaryHelper.GetValue(
                        _viewSource,
                        graphParams.ColumnSumarise,
                        r,
                        graphParams.TypeSumarise,
                        _ciCalcRegion);

                // A non-null value raises Filled, updates the minimum and maximum by
                // Comparer.Default and adds to the running total, and the average is recomputed
                // after every value. A null value only raises Empty. Count rises either way, so
                // Count equals Filled plus Empty.
                if (objValue != null)
                {
                    recordGroup.Filled++;

                    if (recordGroup.Minimum == null
                        || Comparer.Default.Compare(objValue, recordGroup.Minimum) < 0)
                    {
                        recordGroup.Minimum = objValue;
                    }
                    if (recordGroup.Maximum == null
                        || Comparer.Default.Compare(objValue, recordGroup.Maximum) > 0)
                    {
                        recordGroup.Maximum = objValue;
                    }

                    recordGroup.Total = recordGroup.Total == null ? objValue : SummaryHelper.Add(systemTypeValue, recordGroup.Total, objValue);
                    recordGroup.Average = SummaryHelper.Divide(systemTypeValue, recordGroup.Total, recordGroup.Filled);

                }
                else
                {
                    recordGroup.Empty++;
                }

                recordGroup.Count++;
            }

            i++;
            monitor.UpdateProgress(i);
        }

        return dictResults;
    }

    /// <summary>
    /// Banding is off for plot graphs and when neither band setting is given. GetValueOrDefault
    /// turns a missing numeric band into 0, so a numeric band that is missing or below 1 also turns
    /// banding off, even when a date band is set.
    /// </summary>
    private bool ShouldBand(GraphCalculateParams graphParams)
    {
        if (graphParams.GraphType == GraphType.Plot)
        {
            return false;
        }
        if (!graphParams.BandGroupDate.HasValue
            && !graphParams.BandGroupNumeric.HasValue)
        {
            return false;
        }
        if (graphParams.BandGroupNumeric.GetValueOrDefault() < 1.0m)
        {
            return false;
        }

        return true;
    }
}
