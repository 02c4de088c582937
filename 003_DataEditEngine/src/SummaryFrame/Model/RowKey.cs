/*
 * A composite key of comparable values that are compared element by element. Equals needs equal
 * lengths and Comparer.Default to report every pair as equal, while GetHashCode folds each element
 * into a seed of 17 with HashObject.
 */
using System;
using System.Collections;
using WelmeLio.Core.Extensions;

namespace DataEdit.Engine.SummaryFrame.Model
{
    /// <summary>
    /// A row key
    /// </summary>
    public class RowKey
    {
        #region "Private fields"

        private readonly IComparable[] _values;

        #endregion

        #region "Constructor"

        public RowKey(IComparable[] values)
        {
            // The array reference is stored, not copied, so changing its elements later changes
            // what Equals and GetHashCode see.
            _values = values;
        }

        #endregion

        #region "Public properties"

        /// <summary>
        /// Gets the values of the key
        /// </summary>
        /// <value>The values of the key</value>
        public IComparable[] Values
        {
            get { return _values; }
        }

        #endregion

        #region Public methods

        public override bool Equals(object obj)
        {
            var otherKeyObject = obj as RowKey;
            if (otherKeyObject == null)
            {
                return false;
            }

            var valuesOther = otherKeyObject._values;
            if (_values.Length != valuesOther.Length)
            {
                return false;
            }

            for (var index = 0; index < _values.Length; index++)
            {
                // Comparer.Default treats two nulls as equal and null as less than any value, so a
                // null element matches only a null.
                if (Comparer.Default.Compare(_values[index], valuesOther[index]) != 0)
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            var hash = 17;
            for (var index = 0; index < _values.Length; index++)
            {
                hash = hash.HashObject(_values[index]);
            }
            return hash;
        }

        #endregion

    }
}
