/*
 * One entry in a pivot group's list, either tied to a source column or standing alone as a named
 * tag with no column. DisplayName shows the column's name when there is one and the tag name
 * otherwise. IsValid accepts an entry that has a column or a non-empty tag name. Changing TagName
 * tells the owning collection through _IncChangeCount and refreshes DisplayName.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

using WelmeLio.Core.Common;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;

namespace DataEdit.WPFGUI.ViewControl.ColumnSelectPivot.Model
{
    public class PivotItemColumn : NotificationObject
    {
        private PivotItemColumnCollection _owner;
        private readonly Column _pivotColumn;
        private string _tagName;

        /// <summary>
        /// A tag entry: no column, so IsTag is true and a default name is shown.
        /// </summary>
        public PivotItemColumn()
        {
            _pivotColumn = null;
            _tagName = "New Tag Column";
        }

        public PivotItemColumn(Column column)
        {
            _pivotColumn = column;
            _tagName = null;
        }

        public Column PivotColumn { get { return _pivotColumn; } }

        public string DisplayName
        {
            get
            {
                return _pivotColumn == null ? _tagName : _pivotColumn.DisplayName();
            }
        }

        public string TagName
        {
            get { return _tagName; }
            set
            {
                // Only a real change, as reported by SetAndNotify, bumps the owner's change count
                // (skipped when there is no owner) and refreshes DisplayName, which shows the tag
                // name when there is no column.
                if (SetAndNotify(ref _tagName, value)) { _owner?._IncChangeCount(); RaisePropertyChanged(nameof(DisplayName)); }
            }
        }

        public InvertableBool IsTag => (InvertableBool)(_pivotColumn == null);

        public PivotItemColumnCollection Owner { get { return _owner; } internal set { _owner = value; } }

        public bool IsValid() { return (_pivotColumn != null) || !string.IsNullOrEmpty(_tagName); }

        /// <summary>
        /// Lets code in the same assembly refresh DisplayName without changing any value.
        /// </summary>
        internal void FireChanged()
        {
            RaisePropertyChanged(nameof(DisplayName));
        }
    }
}
