/*
 * Holds bar-chart values and text labels as two separate arrays.
 */
namespace DataEdit.WPFGUI.Model.GraphData
{
    public class GraphDataBar : GraphDataBase
    {
        public double[] Values { get; set; }
        public string[] Labels { get; set; }
    }
}
