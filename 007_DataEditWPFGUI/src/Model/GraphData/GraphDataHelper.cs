/*
 * Converts a list of graph records into chart data, and the graph type chooses the shape. Every
 * record supplies its summary value for the chosen calculation. Plot points also use the record's
 * value as X. Line and bar graphs carry parallel value and label arrays. Pie graphs build one
 * series per record, and each series shares the tooltip formatter below.
 */
using DataEdit.Engine.SummaryFrame.Constant;
using DataEdit.Engine.SummaryFrame.Helper;
using DataEdit.Engine.SummaryFrame.Model;
using LiveChartsCore.Defaults;
using LiveChartsCore.Kernel;
using LiveChartsCore.SkiaSharpView.Drawing.Geometries;
using LiveChartsCore.SkiaSharpView;
using System.Collections.Generic;
using System.Linq;

namespace DataEdit.WPFGUI.Model.GraphData
{
    public static class GraphDataHelper
    {
        public static GraphDataBase ToGraph(this List<GraphRecord> graphRecords, SummaryCalculation summaryCalculation, GraphType graphType)
        {
            // Null or empty input gives null rather than an empty graph, so callers need a null
            // check.
            if (graphRecords == null) { return null; }
            if (graphRecords.Count == 0) { return null; }
            GraphDataBase returnGraph = null;
            // A graph type with no case here leaves returnGraph null.
            switch (graphType)
            {
                case GraphType.Plot:
                    returnGraph = new GraphDataPlot()
                    {
                        Values = graphRecords.Select((rec, index) => new ObservablePoint()
                        {
                            X = rec.Value.ToDouble(),
                            Y = rec.GetSummaryValue(summaryCalculation)
                        }).ToArray()
                    };
                    break;
                case GraphType.Line:
                    // Values and Labels come from two passes over the same list, so index i in
                    // each array refers to the same record.
                    returnGraph = new GraphDataLine()
                        {
                            Values = graphRecords.Select((rec, index) => rec.GetSummaryValue(summaryCalculation)).ToArray(),
                            Labels = graphRecords.Select((rec, index) => rec.Label).ToArray()
                        };
                    break;
                case GraphType.Bar:
                    returnGraph = new GraphDataBar()
                    {
                        Values = graphRecords.Select((rec, index) => rec.GetSummaryValue(summaryCalculation)).ToArray(),
                        Labels = graphRecords.Select((rec, index) => rec.Label).ToArray()
                    };
                    break;
                case GraphType.Pie:
                    // Each record becomes its own single-value series, so the pie draws one slice
                    // per record, named by its label.
                    returnGraph = new GraphDataPie()
                        {
                            Values = graphRecords.Select(rec => new PieSeries<double>()
                            {
                                Values = new double[] {rec.GetSummaryValue(summaryCalculation)},
                                Name = rec.Label,
                                ToolTipLabelFormatter = ToolTipFormat,
                            }).ToArray()
                        };
                    break;
            }
            return returnGraph;
        }

        /// <summary>
        /// Builds the pie tooltip as value/total, then a line break, then the share formatted with
        /// P2. For example, a slice of 25 out of a stacked total of 100 shows "25/100" and then
        /// 25.00 percent.
        /// </summary>
        private static string ToolTipFormat(ChartPoint point)
        {
            var value = point.Coordinate.PrimaryValue;
            var sero = point.StackedValue;

            return $"{value}/{sero.Total}{System.Environment.NewLine}{sero.Share:P2}";
        }
    }
}
