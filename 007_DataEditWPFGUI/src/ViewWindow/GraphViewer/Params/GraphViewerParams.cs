using System;
using DataEdit.WPFGUI.Model.GraphData;

namespace DataEdit.WPFGUI.ViewWindow.GraphViewer.Params
{
    /// <summary>
    /// The graph a graph viewer window shows: its name and the function that makes its data, so
    /// the window can draw it again.
    /// </summary>
    public class GraphViewerParams
    {
        public string GraphName { get; set; }

        public Func<GraphDataBase> GraphSource { get; set; }
    }
}
