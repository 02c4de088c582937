/*
 * A view-side wrapper for one filter element, keyed by Guid, that exposes the element and a
 * display name for binding.
 */
using System;
using DataEdit.Engine.FilterFrame.Filters.Interface;
using WelmeLio.Core.MVVM.ViewModel.BoundTypesSync;

namespace DataEdit.WPFGUI.ViewControl.FilterEdit.Model
{
    public class FilterViewItem : ItemSelectSync<Guid, IFilterElement>
    {
        public FilterViewItem(IFilterElement columnView) : base(columnView)
        {
        }

        public IFilterElement Filter { get { return this.Model; } }

        public string DisplayName 
        { 
            get
            {
                // Elements that are not IFilter, such as groups, show an empty string.
                var filter = this.Model as IFilter;
                if (filter != null)
                {
                    return filter.ColumnName;
                }

                return string.Empty;
            } 
        }

        /// <summary>
        /// Raises PropertyChanged for DisplayName so bindings read ColumnName again. It can only be
        /// called from within this assembly.
        /// </summary>
        internal void FireChanged()
        {
            this.RaisePropertyChanged("DisplayName");
        }
    }
}
