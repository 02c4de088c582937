/*
 * Keeps an ordered list of wildcard patterns that are all accept patterns or all reject patterns,
 * and counts every change in a version number. Adding a pattern makes this collection its owner,
 * which sets the sign of its weighting; removing or clearing detaches it again. FilterAcceptReject
 * compares the version with the one it last saw to know when to rebuild its sorted list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataEdit.Engine.DataLocation.LocationFilter
{
    public class FilterCollection : IEnumerable<FilterWildcard>
    {
        private readonly List<FilterWildcard>                  _lstFilters;
        private readonly bool                                  _bAccept;
        /// <summary>
        /// Starts at 0 and rises by one for each add, insert, removal, clear or changed item.
        /// Readers only check whether it differs.
        /// </summary>
        private int                                            _nVersion;


        /// <summary>
        /// Internal, so only code in this assembly creates a collection. FilterAcceptReject makes
        /// one with true and one with false.
        /// </summary>
        internal FilterCollection(bool bAccept )
        {
            _lstFilters = new List<FilterWildcard>();
            _bAccept    = bAccept;
        }

        public int Count
        {
            get 
            { 
                return _lstFilters.Count; 
            }
        }

        public int Version
        {
            get 
            { 
                return _nVersion; 
            }
        }

        public FilterWildcard this[ int index ]
        {
            get 
            { 
                return _lstFilters[ index ]; 
            }
        }


        #region Implementation of IEnumerable<FilterWildcard>

      IEnumerator<FilterWildcard> IEnumerable<FilterWildcard>.GetEnumerator()
        {
            return _lstFilters.GetEnumerator();
        }

        #endregion

        #region Implementation of IEnumerable

       System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _lstFilters.GetEnumerator();
        }

        #endregion

        public int Add( string strFilter )
        {
            return Add(new FilterWildcard(strFilter));
        }

        /// <summary>
        /// Returns the index the pattern lands at, which is the count before adding, for example 0
        /// on an empty collection.
        /// </summary>
        public int Add( FilterWildcard value )
        {
            int index = _lstFilters.Count;
            OnInsert( index, value );
            _lstFilters.Add( value );         
            OnInsertComplete( index, value );
            return index;
        }

        public void Insert( int index, FilterWildcard value )
        {
            OnInsert( index, value );
            _lstFilters.Insert( index, value );
            OnInsertComplete( index, value );
        }

        public void Remove( FilterWildcard value )
        {
            // A pattern that is not in the list gives -1. RemoveAt then throws
            // ArgumentOutOfRangeException before the owner or version changes.
            int index = IndexOf(value);
            OnRemove(index, value );
            _lstFilters.RemoveAt( index );
            OnRemoveComplete(index, value );
        }

        public void RemoveAt( int index )
        {
            FilterWildcard value = this[index];
            OnRemove( index, value );
            _lstFilters.RemoveAt( index );
            OnRemoveComplete( index, value );
        }

        public void Clear()
        {
            // Owners are detached and the version is raised once before the list is emptied,
            // because OnClear still needs the items to walk through.
            OnClear();
            _lstFilters.Clear();
            OnClearComplete();
        }

        public bool Contains( FilterWildcard value )
        {
            return _lstFilters.Contains( value );
        }

        public int IndexOf( FilterWildcard value )
        {
            return _lstFilters.IndexOf( value );
        }

        internal bool _Accept
        {
            get 
            { 
                return _bAccept; 
            }
        }

        protected virtual void OnClear()
        {
            foreach( FilterWildcard filterItem in _lstFilters )
            {
                filterItem._Owner = null;
            }

            _nVersion++;
        }

        protected virtual void OnClearComplete()
        {
        }

        protected virtual void OnInsert( int index, FilterWildcard value )
        {
        }

        protected virtual void OnInsertComplete( int index, FilterWildcard value )
        {

            // Taking ownership makes the pattern recompute its weighting with this collection's
            // accept flag. For example, "*.txt" becomes -22 in a reject collection.
            value._Owner = this;
            _nVersion++;
        }

        protected virtual void OnRemove( int index, FilterWildcard value )
        {
        }

        protected virtual void OnRemoveComplete( int index, FilterWildcard value )
        {
            // Once detached, the pattern's weighting is recomputed as positive and Accept reads
            // true.
            value._Owner = null;
            _nVersion++;
        }

        protected virtual void OnSet( int index, FilterWildcard value )
        {
        }

        protected virtual void OnSetComplete( int index, FilterWildcard value )
        {

            value._Owner = this;
            _nVersion++;
        }

        internal void OnItemChanged(FilterWildcard filtChange)
        {
            // Lets a change in one pattern force FilterAcceptReject to rebuild on its next test.
            _nVersion++;
        }
    }
}
