using DataEdit.Engine.FilterFrame.Compiled.Interface;
using DataEdit.Engine.FilterFrame.Constant;
using WelmeLio.Core.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using System;

namespace DataEdit.Engine.FilterFrame.Filters.Shared
{
    /// <summary>
    /// Base filter class for a filter that is based on column content with a column to compare against.
    /// </summary>
    public abstract class Filter_Text_Base : Filter_Column_Base
    {
        #region Fields...

        private string _valueCompare;
        private ElementMatchText _elementMatch;
        #endregion //Fields...

        #region Constructors...

        /// <summary>
        /// Default constructor
        /// </summary>
        protected Filter_Text_Base()
        {
        }

        /// <summary>
        /// Constructor take column filter element
        /// </summary>
        /// <param name="colFilter">Column filter element</param>
        protected Filter_Text_Base(Column colFilter) : base(colFilter)
        {
        }

        /// <summary>
        /// Copy constructor for creating copy of existing filter
        /// </summary>
        /// <param name="filterCopy">Filter to copy</param>
        protected Filter_Text_Base(Filter_Text_Base filterCopy) : base(filterCopy)
        {
            _valueCompare = filterCopy._valueCompare;
            _elementMatch = filterCopy._elementMatch;
        }

        #endregion //Constructors...

        #region Properties...

        /// <summary>
        /// Column comparison string
        /// </summary>
        public string CompareValue
        {
            get
            {
                return _valueCompare;
            }
            set
            {
                SetAndNotifyChanging(ref _valueCompare, value, nameof(CompareValue), NotifyChanging);
            }
        }
 
        /// <summary>
        /// Match value for compare filter
        /// </summary>
        public ElementMatchText Match
        {
            get
            {
                return _elementMatch;
            }
            set
            {
                SetAndNotifyChanging(ref _elementMatch, value, nameof(Match), NotifyChanging);
            }
        }

        #endregion //Properties...

        #region Functions...

        /// <summary>
        /// Compiles filter for use at runtime
        /// </summary>
        /// <returns>Compiled filter</returns>
        public abstract override IFilterCompiled Compile();

        /// <summary>
        /// Equals method for derived class
        /// </summary>
        /// <param name="other">Comparing to</param>
        /// <returns>True if equal otherwise false</returns>
        public bool Equals(Filter_Text_Base other)
        {
            if (!base.Equals(other))
            {
                return false;
            }

            // Uses ordinal, case-sensitive comparison of CompareValue regardless of the match case
            // used at runtime.
            return string.Equals(_valueCompare, other._valueCompare) && _elementMatch == other._elementMatch;    
        }

        /// <summary>
        /// Equals that provides the equality check
        /// </summary>
        /// <param name="other"></param>
        /// <returns>True is equal, otherwise false</returns>
        public override bool Equals(Filter_Element other)
        {
            return Equals(other as Filter_Text_Base);
        }

        /// <summary>
        /// Equals that provides the equality check
        /// </summary>
        /// <param name="other"></param>
        /// <returns>True is equal, otherwise false</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as Filter_Text_Base);
        }

        /// <summary>
        /// Returns the base 17 has and appends the has from _elementMatch and _valueCompare if not null.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return base.GetHashCode()
                        .HashObject(_valueCompare)
                        .HashValue(_elementMatch);
        }
        #endregion //Functions...
    }
}
