/*
 * Chart data for a line graph, held as parallel value and label arrays.
 */
using System.Windows;

namespace DataEdit.WPFGUI.Model.GraphData
{
    public class GraphDataLine: GraphDataBase
    {
        public double[] Values { get; set; }
        public string[] Labels { get; set; }
    }
}
