/*
 * Top of a filter tree, carrying the culture used for comparisons and receiving value and
 * container change notices from its elements.
 */
using WelmeLio.Core.Collections.Constant;

using System.Globalization;

namespace DataEdit.Engine.FilterFrame.Filters.Interface
{
    public interface IFilterRoot : IFilterContainer, IFilterElement
    {
        CultureInfo FilterRegion { get; }

        void OnValueChanging(IFilterElement filter, string propertyName, object oldValue);

        void OnContainerChange(IFilterContainer sender, CollectionChangeAction changeAction, int intPosition);
        /// <summary>
        /// The extra index suits changes that involve two positions, such as a move.
        /// </summary>
        void OnContainerChange(IFilterContainer sender, CollectionChangeAction changeAction, int intPosition, int intOtherIndex);
    }
}
