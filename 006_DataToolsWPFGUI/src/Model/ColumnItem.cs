/*
 * Wraps a data column as a selectable list item that exposes the column, a one-based ordinal and a
 * display name; owners call FireChanged so bound views re-read the name.
 */
using WelmeLio.Core.Common;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.TextTable.Storage.Shared.Extensions;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataTools.WPFGUI.Model
{
    public class ColumnItem : ItemSelect<IDataColumn>
    {
        public ColumnItem(IDataColumn columnView) : base(columnView)
        {
        }

        public IDataColumn Column { get { return Model; } }

        public int Ordinal
        {
            get
            {
                // Adds one to the model ordinal for display, e.g. a model ordinal of 0 is shown as
                // 1.
                return Model.Ordinal + 1;
            }
        }

        public string DisplayName
        {
            get { return Model.DisplayName(); }
        }

        internal void FireChanged()
        {
            RaisePropertyChanged("DisplayName");

        }
    }
}
