#region using...

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

#endregion using...

namespace DataEdit.WPFGUI.Macro.Migration.Profiles
{
    /// <summary>
    /// Collection of SeparatorFormat
    /// </summary>
    public class SeparatorFormatCollection : IEnumerable<SeparatorFormat>, IEnumerable
    {
        /// <summary>
        /// List of SeparatorFormat
        /// </summary>
        readonly List<SeparatorFormat> _lstSeparatorFormats = new List<SeparatorFormat>();

        #region Constructor...

        public SeparatorFormatCollection()
        { }

        /// <summary>
        /// Copy the SeparatorFormatCollection deep copy
        /// </summary>
        /// <param name="ccCopy"></param>
        internal SeparatorFormatCollection(SeparatorFormatCollection ccCopy)
        {
            SeparatorFormat scSample;
            foreach (SeparatorFormat scTemp in ccCopy)
            {
                // Each format is copied, keeping its ID, and then owned by the new collection.
                // Ordinals are copied rather than renumbered.
                scSample = new SeparatorFormat(scTemp);
                scSample.Parent = this;
                _lstSeparatorFormats.Add(scSample);
            }
        }

        #endregion Constructor...

        #region Properties...

        /// <summary>
        /// Number of SeparatorFormat in the collection
        /// </summary>
        public int Count
        { get { return _lstSeparatorFormats.Count; } }

        /// <summary>
        /// Get a SeparatorFormat by its index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public SeparatorFormat this[int index]
        {
            get { return _lstSeparatorFormats[index]; }
        }

        /// <summary>
        /// Get the column by the input string name by case in-sensitive
        /// </summary>
        /// <param name="strName"></param>
        /// <returns></returns>
        public SeparatorFormat this[string strName]
        {
            get
            {
                int pos = _FindByName(strName);
                if (pos != -1)
                    return _lstSeparatorFormats[pos];
                return null;
            }
        }

        #endregion Properties...

        #region Methods...

        /// <summary>
        /// Get a generic enumerator
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetEnumerator()
        {
            return _lstSeparatorFormats.GetEnumerator();
        }

        /// <summary>
        /// Get a typed generic numerator
        /// </summary>
        /// <returns></returns>
        IEnumerator<SeparatorFormat> IEnumerable<SeparatorFormat>.GetEnumerator()
        {
            return _lstSeparatorFormats.GetEnumerator();
        }

        /// <summary>
        /// Add a new column to the array
        /// </summary>
        /// <param name="column"></param>
        /// <returns></returns>
        public bool Add(SeparatorFormat column)
        {
            if (_lstSeparatorFormats.Contains(column) == false)
            {
                _Add(column);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Add a new SeparatorFormat to the collection based on the input name. 
        /// </summary>
        /// <param name="strName"></param>
        /// <returns></returns>
        public SeparatorFormat Add(string strName)
        {
            // The name is not checked against existing entries, so two formats can share a name.
            // Lookups by name return the first.
            SeparatorFormat scColumn = new SeparatorFormat(strName);
            _Add(scColumn);
            return scColumn;
        }

        /// <summary>
        /// Remove a specific column
        /// </summary>
        /// <param name="value"></param>
        public void Remove(SeparatorFormat value)
        {
            int pos = _lstSeparatorFormats.IndexOf(value);
            if (pos != -1)
            {
                SeparatorFormat colX = _lstSeparatorFormats[pos];
                _lstSeparatorFormats.RemoveAt(pos);
                colX.Parent = null;
                _UpdateOrdinals(pos);
            }
        }

        /// <summary>
        /// Remove a set of SeparatorFormat from the collection
        /// </summary>
        /// <param name="values"></param>
        public void Remove(IEnumerable<SeparatorFormat> values)
        {
            // Removing an item that is not present does nothing.
            foreach (var column in values)
            {
                Remove(column);
            }
        }

        /// <summary>
        /// Remove a column at the given index
        /// </summary>
        /// <param name="index"></param>
        public void RemoveAt(int index)
        {
            SeparatorFormat colX = _lstSeparatorFormats[index];
            _lstSeparatorFormats.RemoveAt(index);
            colX.Parent = null;
            _UpdateOrdinals(index);
        }

        /// <summary>
        /// Remove all SeparatorFormats from this collection
        /// </summary>
        public void Clear()
        {
            if (_lstSeparatorFormats.Count > 0)
            {
                foreach (SeparatorFormat column in _lstSeparatorFormats)
                    column.Parent = null;
                _lstSeparatorFormats.Clear();
            }
        }

        /// <summary>
        /// Find the index of a specific column
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public int IndexOf(SeparatorFormat value)
        {
            return _lstSeparatorFormats.IndexOf(value);
        }

        /// <summary>
        /// Find the column with the matching name (case insensitive)
        /// </summary>
        /// <param name="strName"></param>
        /// <returns></returns>
        public int IndexOf(string strName)
        {
            for (int nIndex = 0; nIndex < _lstSeparatorFormats.Count; nIndex++)
                if (string.Compare(_lstSeparatorFormats[nIndex].Name, strName, StringComparison.OrdinalIgnoreCase) == 0)
                    return nIndex;

            return -1;
        }

        /// <summary>
        /// Does the collection contain a specific column
        /// </summary>
        /// <param name="strName"></param>
        /// <returns></returns>
        public bool Contains(string strName)
        {
            return (IndexOf(strName) != -1);
        }

        /// <summary>
        /// Does the collection contain a specific column
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool Contains(SeparatorFormat value)
        {
            return _lstSeparatorFormats.Contains(value);
        }

        /// <summary>
        /// Clone this SeparatorFormatCollection
        /// </summary>
        /// <returns></returns>
        public SeparatorFormatCollection Clone()
        {
            return new SeparatorFormatCollection(this);
        }

        /// <summary>
        /// Enumerate out all valid SeparatorFormats
        /// </summary>
        /// <returns></returns>
        public IEnumerable<SeparatorFormat> ValidSeparatorFormats()
        {
            return _lstSeparatorFormats.Where(item => item.IsValid());
        }

        /// <summary>
        /// Remove all the invalid SeparatorFormats from the collection.
        /// </summary>
        public void RemoveInvalid()
        {
            // The invalid items are gathered into a separate list first, so the underlying list is
            // not modified while the query enumerates it.
            System.Collections.Generic.List<SeparatorFormat> lstRemove = new List<SeparatorFormat>(_lstSeparatorFormats.Where(item => !item.IsValid()));
            Remove(lstRemove);
        }
        #endregion Methods...

        #region Support Methods...

        /// <summary>
        /// This clears ClipboardDefault on every format except the one at the given index. Each
        /// format being cleared is set to false, so its own setter does not call back here.
        /// </summary>
        internal void CheckDefault(int intSeparatorFormat)
        {
            for (int nIndex = 0; nIndex < _lstSeparatorFormats.Count; nIndex++)
            {
                if (nIndex != intSeparatorFormat)
                    _lstSeparatorFormats[nIndex].ClipboardDefault = false;
            }
        }

        /// <summary>
        /// Move the SeparatorFormat to a specific location.
        /// </summary>
        /// <param name="cvMove"></param>
        /// <param name="nNewPos"></param>
        internal bool MoveTo(SeparatorFormat cvMove, int nNewPos)
        {
            int pos = _lstSeparatorFormats.IndexOf(cvMove);
            if (pos != -1)
            {
                // The target must already be a valid index. Removing and inserting keeps the count
                // the same, so the last index stays reachable.
                if ((nNewPos >= 0) && (nNewPos < _lstSeparatorFormats.Count))
                {
                    _lstSeparatorFormats.RemoveAt(pos);
                    _lstSeparatorFormats.Insert(nNewPos, cvMove);
                    // Renumbering starts at the lower of the two positions because nothing before
                    // it moved.
                    _UpdateOrdinals(Math.Min(pos, nNewPos));
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Move the SeparatorFormat position of the input column by extra positions
        /// </summary>
        /// <param name="cvMove"></param>
        /// <param name="nAmount"></param>
        internal bool MoveItem(SeparatorFormat cvMove, int nAmount)
        {
            int nOriginalPos = _lstSeparatorFormats.IndexOf(cvMove);
            if (nOriginalPos != -1)
            {
                int nNewPos = nOriginalPos + nAmount;

                if ((nNewPos >= 0) && (nNewPos < _lstSeparatorFormats.Count))
                {
                    _lstSeparatorFormats.RemoveAt(nOriginalPos);
                    _lstSeparatorFormats.Insert(nNewPos, cvMove);
                    _UpdateOrdinals(Math.Min(nOriginalPos, nNewPos));
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Add a new SeparatorFormat
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private int _Add(SeparatorFormat value)
        {
            int nPosition = _lstSeparatorFormats.Count;

            // The parent is set first so the ordinal assigned below belongs to an owned format.
            value.Parent = this;
            _lstSeparatorFormats.Add(value);
            _UpdateOrdinals(nPosition);

            return nPosition;
        }

        /// <summary>
        /// Update the ordinals given the starting position
        /// </summary>
        /// <param name="intStart"></param>
        private void _UpdateOrdinals(int intStart)
        {
            for (int nIndex = intStart; nIndex < _lstSeparatorFormats.Count; nIndex++)
            {
                _lstSeparatorFormats[nIndex].Ordinal = nIndex;
            }
        }

        private int _FindByName(string strName)
        {
            for (int index = 0; index < _lstSeparatorFormats.Count; index++)
            {
                if (string.Compare(strName, this[index].Name, StringComparison.OrdinalIgnoreCase) == 0)
                    return index;
            }

            return -1;
        }
        #endregion Support Methods...
    }
}
