/*
 * Memberless abstract base that graph data types like GraphDataBar extend.
 */
namespace DataEdit.WPFGUI.Model.GraphData
{
    public abstract class GraphDataBase
    {
    }
}
