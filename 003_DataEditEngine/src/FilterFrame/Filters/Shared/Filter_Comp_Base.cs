using DataEdit.Engine.FilterFrame.Compiled.Interface;
using DataEdit.Engine.FilterFrame.Constant;
using WelmeLio.Core.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using System;

namespace DataEdit.Engine.FilterFrame.Filters.Shared
{
    /// <summary>
    /// Base column filter class that builds of columns
    /// </summary>
    public abstract class Filter_Comp_Base : Filter_Column_Base
    {
        #region Fields...

        private Column _colValue;
        private string _columnValueName;
        private ElementMatchValue _elementMatch;

        #endregion //Fields...

        #region Constructors...

        /// <summary>
        /// Default constructor
        /// </summary>
        protected Filter_Comp_Base()
        {

        }

        /// <summary>
        /// Constructor comparing against a column value
        /// </summary>
        /// <param name="colFilter"></param>
        protected Filter_Comp_Base(Column colFilter) : base(colFilter)
        {

        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="filterCopy"></param>
        protected Filter_Comp_Base(Filter_Comp_Base filterCopy) : base(filterCopy)
        {
            _colValue = filterCopy._colValue;
            _elementMatch = filterCopy._elementMatch;
            // The value column and the match are copied. The name is recomputed from the
            // column, or copied when the column is not yet resolved.
            _columnValueName = _colValue is null ? filterCopy._columnValueName : GetColumnName(_colValue);
        }

        #endregion //Constructors...

        #region Properties...

        [System.Xml.Serialization.XmlIgnore()]
        public Column ColumnValue
        {
            get
            {
                return _colValue;
            }
            set
            {
                // The name is refreshed only when the setter reports a change.
                if(SetAndNotifyChanging(ref _colValue, value, nameof(ColumnValue), NotifyChanging))
                {
                    _columnValueName = GetColumnName(_colValue);
                }
            }
        }

        /// <summary>
        /// Column name find and filter when needed
        /// </summary>
        public string ColumnValueName
        {
            get => _columnValueName;
            // Writable only while no value column is attached.
            private set
            {
                if(_colValue is null)
                {
                    _columnValueName = value;
                }
            }
        }

        /// <summary>
        /// Match value method
        /// </summary>
        public ElementMatchValue Match
        {
            get => _elementMatch;
            set => SetAndNotifyChanging(ref _elementMatch, value, nameof(Match), NotifyChanging);
        }
        #endregion //Properties...

        #region Functions...

        /// <summary>
        /// Compiles filter for use at runtime
        /// </summary>
        /// <returns>Compiled filter</returns>
        public abstract override IFilterCompiled Compile();

        /// <summary>
        /// Resolve all names into column objects
        /// </summary>
        /// <param name="columns">Columns to resolve the name from</param>
        /// <returns>True if all columns are resolved correctly otherwise false</returns>
        public override bool ResolveColumn(IColumnCollection columns)
        {
            // The value column is resolved first. Both sides are always attempted, but
            // base.ResolveColumn runs before the null check, so the result needs both columns
            // found.
            _colValue = ResolveColumn(columns, _columnValueName);
            _columnValueName = _colValue is null ? _columnValueName : GetColumnName(_colValue);

            return base.ResolveColumn(columns) && _colValue is not null;
        }

        /// <summary>
        /// Equals method for derived class
        /// </summary>
        /// <param name="other">Comparing to</param>
        /// <returns>True if equal otherwise false</returns>
        public bool Equals(Filter_Comp_Base other)
        {
            if(!base.Equals(other))
            {
                return false;
            }

            // ID comparison through ?., so two unresolved value columns count as equal.
            return _colValue?.ID == other._colValue?.ID && _elementMatch == other._elementMatch;
        }

        /// <summary>
        /// Equals that provides the equality check
        /// </summary>
        /// <param name="other"></param>
        /// <returns>True is equal, otherwise false</returns>
        public override bool Equals(Filter_Element other)
        {
            return Equals(other as Filter_Comp_Base);
        }

        /// <summary>
        /// Equals that provides the equality check
        /// </summary>
        /// <param name="other"></param>
        /// <returns>True is equal, otherwise false</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as Filter_Comp_Base);
        }

        /// <summary>
        /// Returns the base 17 has and appends the has from _colValue and _elementMatch if not null.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return base.GetHashCode()
                       .HashObject(_colValue?.ID)
                       .HashValue(_elementMatch);
        }
        #endregion //Functions...
    }
}
