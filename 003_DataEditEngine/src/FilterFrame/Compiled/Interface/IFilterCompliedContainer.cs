using DataEdit.Engine.FilterFrame.Constant;

namespace DataEdit.Engine.FilterFrame.Compiled.Interface
{
    /// <summary>
    /// A compiled filter that combines child filters by a group match.
    /// </summary>
    public interface IFilterCompliedContainer : IFilterCompiled
    {
        GroupMatch Match { get; }
    }
}
