/*
 * Base for filters tied to one table column, held either as a resolved Column or as a stored name
 * string. ResolveColumn looks up the stored name, falling back to a bracketed index, and then
 * rewrites the name from whatever column it found. Equality and hashing use the column ID once it
 * is resolved, and the name otherwise.
 */
using System;
using WelmeLio.Core.Collections.List.Record.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using System.Xml.Serialization;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.Extensions;

namespace DataEdit.Engine.FilterFrame.Filters.Shared
{
    public abstract class Filter_Base : Filter_Element,
                                  IListItem<Guid>
    {
        #region Properties

        private Column? _colFilter;
        /// <summary>
        /// The column for this filter, null if not set
        /// </summary>
        [XmlIgnore]
        public Column? Column => _colFilter;

        private String? _columnName;
        /// <summary>
        /// The display name of the filter's column
        /// </summary>
        public String? ColumnName
        {
            get { return _columnName; }
            // The name can only be changed while no column is resolved; after that it is derived
            // from the column.
            private set { if (_colFilter == null) { _columnName = value; } }
        }
        #endregion
        #region Public methods

        public override bool HasColumn(Column column)
        {
            return _colFilter?.ID == column.ID;
        }

        public override bool ResolveColumn(IColumnCollection columns)
        {
            _colFilter = ResolveColumn(columns, _columnName);
            // A failed lookup leaves the column null, so the stored name becomes an empty string
            // and the original name is lost.
            _columnName = GetColumnName(_colFilter);
            return _colFilter != null;
        }

        #endregion
        #region Overrides

        #region Helper Methods

        protected Column? ResolveColumn(IColumnCollection columns, String? columnName)
        {
            if (string.IsNullOrEmpty(columnName)) { return null; }
            var col = columns[columnName];
            int colindex;
            // Falls back to a numeric position: for "[3]", Trim gives "3", which parses to 3 and
            // selects columns[3] if that index is in range.
            if (col == null && columnName.Length >= 3 && int.TryParse(columnName.Trim('[', ']'), out colindex) && columns.IsIndexInRange(colindex))
            {
                col = columns[colindex];
            }
            return col;
        }

        protected String? GetColumnName(Column? colFilter)
        {
            if (colFilter == null) { return String.Empty; }
            return colFilter.DisplayName();
        }
        #endregion

        public bool Equals(Filter_Base? other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // If either side is unresolved, the filters are compared by name instead of by column
            // ID.
            if (this._colFilter == null || other._colFilter == null)
            {
                return String.Equals(this._columnName, other._columnName);
            }
            return (this._colFilter.ID == other._colFilter.ID);
        }

        public override bool Equals(Filter_Element? other)
        {
            return Equals(other as Filter_Base);
        }

        public override bool Equals(Object? obj)
        {
            return Equals(obj as Filter_Base);
        }

        public override int GetHashCode()
        {
            if (_colFilter == null)
            {
                return base.GetHashCode().HashObject(_columnName);
            }
            else
            {
                return base.GetHashCode().HashValue(_colFilter.ID);
            }
        }

        #endregion

        protected Filter_Base() { }
        protected Filter_Base(Column? colFilter)
        {
            _colFilter = colFilter;
            _columnName = GetColumnName(_colFilter);
        }
        /// <summary>
        /// Takes the source's column and rebuilds the name from it, so copying an unresolved filter
        /// yields an empty name.
        /// </summary>
        protected Filter_Base(Filter_Base filterCopy) : base(filterCopy)
        {
            _colFilter = filterCopy._colFilter;
            _columnName = GetColumnName(_colFilter);
        }

    }

}
