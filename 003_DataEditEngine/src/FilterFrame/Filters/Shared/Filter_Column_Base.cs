using DataEdit.Engine.FilterFrame.Filters.Interface;
using WelmeLio.Core.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using System;

namespace DataEdit.Engine.FilterFrame.Filters.Shared
{
    /// <summary>
    /// Base class for filter column.
    /// </summary>
    public abstract class Filter_Column_Base : Filter_Element, IFilter
    {
        #region Fields...

        private Column _colFilter;
        private string _columnName;

        #endregion //Fields...

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        protected Filter_Column_Base()
        {
        }

        /// <summary>
        /// Constructor takes element column
        /// </summary>
        /// <param name="colFilter">Element column</param>
        protected Filter_Column_Base(Column colFilter)
        {
            _colFilter = colFilter;
            // The stored name is always the resolved column's display name, or empty when there is
            // no column.
            _columnName = GetColumnName(_colFilter);
        }

        /// <summary>
        /// Clone constructor
        /// </summary>
        /// <param name="filterCopy">Copy filter</param>
        protected Filter_Column_Base(Filter_Column_Base filterCopy) : base(filterCopy)
        {
            _colFilter = filterCopy._colFilter;
            _columnName = _colFilter is null ? filterCopy._columnName : GetColumnName(_colFilter);
        }

        #endregion //Constructors

        #region Properties...

        /// <summary>
        /// Element column to filter against
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public Column Column => _colFilter;

        /// <summary>
        /// Column name find and filter when needed. A name in brackets such as [3]
        /// is resolved as a column index when no column has that name.
        /// </summary>
        public string ColumnName
        {
            get => _columnName;
            // The name can only be set while no column is attached; once a column exists the name
            // follows it.
            private set
            {
                if (_colFilter is null)
                {
                    _columnName = value;
                }
            }
        }

        #endregion //Properties...

        #region Functions...

        /// <summary>
        /// Checks to see if the filter contains the specified column
        /// </summary>
        /// <param name="column">Column to check</param>
        /// <returns>True contains otherwise false</returns>
        public override bool HasColumn(Column column)
        {
            if (_colFilter is null)
            {
                return false;
            }

            // Columns are matched by ID, not by reference or by name.
            return _colFilter.ID == column.ID;
        }

        /// <summary>
        /// Will find and resolve the column will be the name/pattern found.
        /// </summary>
        /// <param name="columns">Columns to resolve name from</param>
        public override bool ResolveColumn(IColumnCollection columns)
        {
            // Resolution overwrites the column, and the name when the column is found. A failed
            // lookup leaves the column null and keeps the name, so it can be matched again later.
            _colFilter = ResolveColumn(columns, _columnName);
            _columnName = _colFilter is null ? _columnName : GetColumnName(_colFilter);

            return _colFilter is not null;
        }

        /// <summary>
        /// Equals method for derived class
        /// </summary>
        /// <param name="other">Comparing to</param>
        /// <returns>True if equal otherwise false</returns>
        public bool Equals(Filter_Column_Base other)
        {
            if(other is null)
            {
                return false;
            }

            // Falls back to comparing names when either side is unresolved, so a resolved filter
            // equals an unresolved one only if their names match.
            if(_colFilter is null || other._colFilter is null)
            {
                return string.Equals(_columnName, other._columnName);
            }

            return _colFilter.ID == other._colFilter.ID;
        }

        /// <summary>
        /// Equals that provides the equality check
        /// </summary>
        /// <param name="other"></param>
        /// <returns>True is equal, otherwise false</returns>
        public override bool Equals(Filter_Element other)
        {
            return Equals(other as Filter_Column_Base);
        }

        /// <summary>
        /// Equals that provides the equality check
        /// </summary>
        /// <param name="other"></param>
        /// <returns>True is equal, otherwise false</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as Filter_Column_Base);
        }

        /// <summary>
        /// Returns the base 17 has and appends the has from the name and column id.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            if (_colFilter is null)
            {
                return base.GetHashCode().HashObject(_columnName);
            }

            return base.GetHashCode().HashValue(_colFilter.ID);
        }

        protected Column ResolveColumn(IColumnCollection columns, string columnName)
        {
            if (string.IsNullOrEmpty(columnName))
            {
                return null;
            }

            Column colFound = columns[columnName];

            // An index fallback is tried only when no column has the name. Three characters is the
            // shortest form, for example "[3]". Trim strips the brackets, so "[3]" gives 3, which
            // is used only if IsIndexInRange accepts it. "3]" or "[3" also parse.
            if (colFound is null && columnName.Length >= 3)
            {
                string strNumber = columnName.Trim('[', ']');

                if (int.TryParse(strNumber, out int result) && columns.IsIndexInRange(result))
                {
                    colFound = columns[result];
                }
            }

            return colFound;
        }

        protected string GetColumnName(Column colFilter)
        {
            if (colFilter is null)
            {
                return string.Empty;
            }

            return colFilter.DisplayName();
        }

        #endregion //Functions...
    }
}
