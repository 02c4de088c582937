#region using...

using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Xml;

using WelmeLio.Core.Measurement.Distance;
using WelmeLio.Core.Measurement.Distance.Units.Machine;
using WelmeLio.Core.Measurement.Distance.Interface;

#endregion using...

namespace DataEdit.WPFGUI.Macro.Migration.Templates
{
    /// <summary>
    /// Collection of template columns
    /// </summary>
    public class TemplateColumnCollection : IEnumerable<TemplateColumn>, IEnumerable
    {
        #region Fields...

        /// <summary>
        /// List of TemplateColumns to be extracted
        /// </summary>
        readonly List<TemplateColumn> _lstColumns = new List<TemplateColumn>();

        /// <summary>
        /// What units the column distances are set to
        /// </summary>
        IDistanceUnit _distanceUnit = new Pixel();

        #endregion Fields...

        #region Constructor...

        public TemplateColumnCollection()
        {}

        #endregion Constructor...

        #region Properties...

        /// <summary>
        /// Number of Columns in the collection
        /// </summary>
        public int Count
        { get { return _lstColumns.Count; } }

        /// <summary>
        /// Get a specific column by its index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public TemplateColumn this[int index]
        {
            get { return _lstColumns[index]; }
        }

        /// <summary>
        /// What units should we use for all distances.
        /// </summary>
        public IDistanceUnit MeasureUnits
        {
            get { return _distanceUnit; }
            set
            {
                // A null value is ignored and the current unit kept. Columns are converted before
                // the field changes, so each ChangeUnits call sees the new unit while the
                // collection still reports the old one.
                if ((_distanceUnit.Equals(value) == false) && (value != null))
                {
                    // Every column is converted in place, so distances stay consistent with
                    // whatever unit the collection reports afterwards.
                    foreach (TemplateColumn scTemp in _lstColumns)
                        scTemp.ChangeUnits(value);
                    _distanceUnit = value;
                }
            }
        }

        #endregion Properties...

        #region Methods...

        /// <summary>
        /// Add a column to the collection based on the xml data.
        /// </summary>
        /// <param name="xmlRead"></param>
        /// <returns></returns>
        public TemplateColumn AddFromXML(XmlTextReader xmlRead)
        {
            // FromXML is given this collection as the owner, and _Add then sets the parent,
            // ordinal and units, so a parsed column always ends up in the current unit.
            TemplateColumn colX = TemplateColumn.FromXML(this, xmlRead);
            // No duplicate check is made here, unlike Add, because a freshly parsed column cannot
            // already be in the list.
            _Add(colX);

            return colX;
        }

        /// <summary>
        /// Add a new column to the array
        /// </summary>
        /// <param name="column"></param>
        /// <returns></returns>
        internal bool Add(TemplateColumn column)
        {
            // Duplicates are rejected by the list's equality check, so adding the same column
            // twice returns false and leaves the ordinals unchanged.
            if (!_lstColumns.Contains(column))
            {
                _Add(column);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Remove a specific column
        /// </summary>
        /// <param name="value"></param>
        public void Remove(TemplateColumn value)
        {
            int pos = _lstColumns.IndexOf(value);
            if (pos != -1)
            {
                // The removed column is detached so it no longer reports this collection as its
                // owner.
                TemplateColumn colX = _lstColumns[pos];
                _lstColumns.RemoveAt(pos);
                colX.Parent = null;
                // Only the columns from the removed position onward shift down by one, so
                // renumbering starts there. Removing index 1 of four renumbers the old 2 and 3 to
                // 1 and 2.
                _UpdateOrdinals(pos);
            }
        }

        /// <summary>
        /// Remove a column at the given index
        /// </summary>
        /// <param name="index"></param>
        public void RemoveAt(int index)
        {
            // An index outside 0..Count-1 throws from the list before anything is changed.
            TemplateColumn colX = _lstColumns[index];
            _lstColumns.RemoveAt(index);
            colX.Parent = null;
            _UpdateOrdinals(index);
        }

        /// <summary>
        /// Remove all columns from this collection
        /// </summary>
        public void Clear()
        {
            if (_lstColumns.Count > 0)
            {
                // Parents are cleared before the list is emptied, so no detached column still
                // points back here.
                foreach (TemplateColumn column in _lstColumns)
                    column.Parent = null;
                _lstColumns.Clear();
            }
        }

        /// <summary>
        /// Find the index of a specific column
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public int IndexOf(TemplateColumn value)
        {
            return _lstColumns.IndexOf(value);
        }

        /// <summary>
        /// Find the column with the matching name (case insensitive)
        /// </summary>
        /// <param name="strName"></param>
        /// <returns></returns>
        public int IndexOf(string strName)
        {
            // Matching is on NameMask, ignoring case, and the first match wins, so duplicate names
            // are never reported past the first.
            for (int nIndex = 0; nIndex < _lstColumns.Count; nIndex++)
                if (string.Compare(_lstColumns[nIndex].NameMask, strName, StringComparison.OrdinalIgnoreCase) == 0)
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
        public bool Contains(TemplateColumn value)
        {
            return _lstColumns.Contains(value);
        }

        /// <summary>
        /// Get a generic enumerator
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetEnumerator()
        {
            return _lstColumns.GetEnumerator();
        }

        /// <summary>
        /// Get a typed generic numerator
        /// </summary>
        /// <returns></returns>
        IEnumerator<TemplateColumn> IEnumerable<TemplateColumn>.GetEnumerator()
        {
            return _lstColumns.GetEnumerator();
        }

        /// <summary>
        /// Load a XML styles file for the column styles
        /// </summary>
        /// <param name="strFileName"></param>
        /// <returns></returns>
        public static TemplateColumnCollection LoadTemplate(string strFileName)
        {
            TemplateColumnCollection colReturn = new TemplateColumnCollection();
            XmlTextReader xtrReader = null;

            try
            {
                bool bLoad = true;
                // The reader is built over a StreamReader, which opens the file, and a missing or
                // unreadable file throws to the caller. The finally block still closes whatever
                // was opened.
                xtrReader = new XmlTextReader(new System.IO.StreamReader(strFileName));
                // Clearing the resolver stops the reader from fetching external entities or DTDs
                // named in the file.
                xtrReader.XmlResolver = null;
                while (xtrReader.Read())
                {
                    switch (xtrReader.NodeType)
                    {
                        case XmlNodeType.Element: 
                            switch (xtrReader.Name)
                            {
                                case "columns":
                                    // The units attribute sets the unit for every column read
                                    // after it. Columns that appear before the columns element are
                                    // converted when it is reached.
                                    colReturn.MeasureUnits = LengthHelper.CreateUnit(xtrReader.GetAttribute("units"));
                                    break;
                                case "column":
                                    // Each column element is handed to the template column parser,
                                    // which reads its own attributes from the same reader.
                                    colReturn.AddFromXML(xtrReader);
                                    break;
                            }
                            break;
                        case XmlNodeType.EndElement:
                            // Reading stops at the first closing columns tag, so anything after it
                            // in the file is ignored.
                            if (xtrReader.Name == "columns")
                                bLoad = false;
                            break;
                    }

                    if (!bLoad)
                        break;
                }
            }
            finally
            {
                if (xtrReader != null)
                {
                    xtrReader.Close();
                    xtrReader = null;
                }    
            }

            // If no columns element exists, the collection comes back empty with the default pixel
            // unit.
            return colReturn;
        }

        #endregion Methods...

        #region Support Methods...

        /// <summary>
        /// Move the position of the input column by extra positions
        /// </summary>
        /// <param name="cvMove"></param>
        /// <param name="nAmount"></param>
        internal bool MoveItem(TemplateColumn cvMove, int nAmount)
        {
            // A column that is not in this collection is never moved, and false is returned.
            int nOriginalPos = _lstColumns.IndexOf(cvMove);
            if (nOriginalPos != -1)
            {
                int nNewPos = nOriginalPos + nAmount;

                // A target outside the list is refused rather than clamped. Moving index 0 by -1
                // returns false.
                if ((nNewPos >= 0) && (nNewPos < _lstColumns.Count))
                {
                    _lstColumns.RemoveAt(nOriginalPos);
                    _lstColumns.Insert(nNewPos, cvMove);
                    // Only positions between the old and new index change, so renumbering starts
                    // at the lower one. Moving 3 to 1 renumbers from 1.
                    _UpdateOrdinals(Math.Min(nOriginalPos, nNewPos));
                    return true;
                }
            }

            return false;
        }

        private int _Add(TemplateColumn value)
        {
            int nPosition = _lstColumns.Count;

            // The parent is set before the column is appended so it is already owned when it
            // receives its ordinal and units.
            value.Parent = this;
            _lstColumns.Add(value);
            _UpdateOrdinals(nPosition);
            // A column arriving in another unit is converted to the collection's unit on entry.
            value.ChangeUnits(_distanceUnit);

            return nPosition;
        }

        /// <summary>
        /// Update the ordinals given the starting position
        /// </summary>
        /// <param name="intStart"></param>
        private void _UpdateOrdinals(int intStart)
        {
            // Each ordinal always equals its list index from intStart onward.
            for (int nIndex = intStart; nIndex < _lstColumns.Count; nIndex++)
            {
                _lstColumns[nIndex].Ordinal = nIndex;
            }
        }
        #endregion Support Methods...
    }
}
