/*
 * Chart data for a scatter plot, held as an array of points.
 */
using LiveChartsCore.Defaults;
using System.Windows;

namespace DataEdit.WPFGUI.Model.GraphData
{
    public class GraphDataPlot: GraphDataBase
    {
        public ObservablePoint[] Values { get; set; }
    }
}
