/*
 * Chart data for a pie graph, held as one series per slice.
 */
using LiveChartsCore.SkiaSharpView;
using System.Windows;

namespace DataEdit.WPFGUI.Model.GraphData
{
    public class GraphDataPie: GraphDataBase
    {
        public PieSeries<double>[] Values { get; set; }
    }
}
