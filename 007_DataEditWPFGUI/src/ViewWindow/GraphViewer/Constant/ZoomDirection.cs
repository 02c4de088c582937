/*
 * Direction of a graph viewer zoom request, or a reset.
 */
namespace DataEdit.WPFGUI.ViewWindow.GraphViewer.Constant
{
    public enum ZoomDirection
    {
        In,
        Out,
        Reset
    }
}
