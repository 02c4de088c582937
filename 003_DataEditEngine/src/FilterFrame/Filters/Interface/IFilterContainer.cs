/*
 * Filter element that holds a collection of child filters.
 */
using DataEdit.Engine.FilterFrame.Filters.Shared;

namespace DataEdit.Engine.FilterFrame.Filters.Interface
{
    public interface IFilterContainer : IFilterElement
    {
        FilterCollection Filters { get; }
    }
}
