/*
 * A typed collection of FilterViewItem entries for filter elements keyed by Guid. The constructor
 * passes the base class the function that builds each view item.
 */
using System;
using DataEdit.Engine.FilterFrame.Filters.Interface;
using WelmeLio.Core.MVVM.ViewModelListSync.Embellisher;

namespace DataEdit.WPFGUI.ViewControl.FilterEdit.Model
{
    public class FilterViewItemCollection : BoundItemCollectionSelectSync<Guid, IFilterElement, FilterViewItem>
    {

        public FilterViewItemCollection(Func<IFilterElement, FilterViewItem> funcCreateDest) 
            : base(funcCreateDest)
        {
        }
    }
}
