/*
 * Holds the settings for building a key index: which column IDs form the key, and how values are
 * folded for case, whitespace, punctuation and diacritics. By default case and whitespace are
 * ignored and punctuation and diacritics are kept. CanExecute requires at least one key column,
 * and Clone copies through the copy constructor.
 */
using System.Collections.Generic;

namespace DataTools.Engine.Index
{
    /// <summary>
    /// Defines index params
    /// </summary>
    public class IndexDefinition
    {
        private HashSet<uint> _keyColumnIDs;
        private bool _keyIgnoreCase = true;
        private bool _keyIgnoreWhiteSpace = true;
        private bool _keyIgnorePunctuation = false;
        private bool _keyIgnoreDiacritics = false;

        public IndexDefinition()
        {
        }
        /// <summary>
        /// The key column set is shared with the source definition rather than copied, so a change
        /// made through one definition shows in both.
        /// </summary>
        public IndexDefinition(IndexDefinition indexDefinition)
        {
            _keyColumnIDs = indexDefinition._keyColumnIDs;
            _keyIgnoreCase = indexDefinition._keyIgnoreCase;
            _keyIgnoreWhiteSpace = indexDefinition._keyIgnoreWhiteSpace;
            _keyIgnorePunctuation = indexDefinition._keyIgnorePunctuation;
            _keyIgnoreDiacritics = indexDefinition._keyIgnoreDiacritics;
        }

        public HashSet<uint> KeyColumnsIDs
        {
            get { return _keyColumnIDs; }
            set { _keyColumnIDs = value; }
        }
        public bool IgnoreCase
        {
            get { return _keyIgnoreCase; }
            set { _keyIgnoreCase = value; }
        }
        public bool IgnoreWhiteSpace
        {
            get { return _keyIgnoreWhiteSpace; }
            set { _keyIgnoreWhiteSpace = value; }
        }
        public bool IgnorePunctuation
        {
            get { return _keyIgnorePunctuation; }
            set { _keyIgnorePunctuation = value; }
        }
        public bool IgnoreDiacritics
        {
            get { return _keyIgnoreDiacritics; }
            set { _keyIgnoreDiacritics = value; }
        }

        /// <summary>
        /// Derived definitions add their own checks on top of this one; a null or empty key column
        /// set gives false.
        /// </summary>
        public virtual bool CanExecute()
        {
            if (_keyColumnIDs == null || _keyColumnIDs.Count == 0)
                return false;
            return true;
        }
        public virtual IndexDefinition Clone()
        {
            return new IndexDefinition(this);
        }
    }
}
