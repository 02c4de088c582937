/*
 * Holds the editable state of one column in the schema editor. An item built from a Column keeps
 * its ID and source position, while an item without an ID is a new column that also records how
 * its cells are filled: nothing, a copy of another column, or a fixed value. Setters raise change
 * notifications, and when a value really changes they also bump the owning collection's change
 * count. The ordinal is cached from the owner's index and reset by RefreshOrdinal, so the next
 * read recomputes it.
 */
using WelmeLio.Core.Common;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using System;
using DataEdit.WPFGUI.ViewWindow.SchemaEdit.Constant;

namespace DataEdit.WPFGUI.ViewWindow.SchemaEdit.Model
{
    public class ColumnEditItem
    :   NotificationObject
    {
        #region Data Members

        /// <summary>
        /// Attached through the internal Owner setter and null until then; while it is null, edits
        /// do not count as changes and Ordinal cannot be computed.
        /// </summary>
        private ColumnEditItemCollection                _owner;

        /// <summary>
        /// Null marks a column that does not exist yet, which is exactly what IsNew tests.
        /// </summary>
        private readonly uint?                          _uintID;
        /// <summary>
        /// Stays at the column's loaded position, or -1 for new columns, so it can be compared with
        /// the current ordinal to detect a move.
        /// </summary>
        private readonly int                            _nOrdinalSource;
        /// <summary>
        /// -1 means "not computed yet"; the Ordinal getter fills it lazily from the owner.
        /// </summary>
        private int                                     _nOrdinal;
        private string                                  _strName;
        private TextType?                               _storageType;

        private ColumnFill?                             _newColumnFill;
        private uint?                                   _fillColumnID;
        private string                                  _fillValue;

        #endregion

        #region Constructors

        public ColumnEditItem (string name)
            {
            _uintID              = default;
            _nOrdinalSource      = -1; 
            _nOrdinal            = -1;
            _strName             = name;
            _storageType         = default(TextType);
            _newColumnFill       = ColumnFill.Nothing;
            _fillColumnID        = default;
            _fillValue           = string.Empty;
            }

        /// <summary>
        /// Creates a new column that takes its type from another column. For Copy it records that
        /// column's ID as the fill source, and for Value it starts with the text "Default". Any
        /// fill value outside the three named cases falls through the default label to Nothing.
        /// </summary>
        public ColumnEditItem (string name, ColumnEditItem column, ColumnFill columnFill)
            {
            _uintID              = default;
            _nOrdinalSource      = -1; 
            _nOrdinal            = -1;
            _strName             = name;
            _storageType         = column.ColumnType;
            switch (columnFill)
                {
                default:
                case ColumnFill.Nothing:   
                    _newColumnFill   = ColumnFill.Nothing;
                    _fillColumnID    = default;
                    _fillValue       = string.Empty;
                    break;

                case ColumnFill.Copy: 
                    _newColumnFill   = ColumnFill.Copy;
                    _fillColumnID    = column.ID;
                    _fillValue       = string.Empty;
                    break;

                case ColumnFill.Value:  
                    _newColumnFill   = ColumnFill.Value;
                    _fillColumnID    = default;
                    _fillValue       = "Default";
                    break;
                }   
            }

        /// <summary>
        /// Wraps an existing column; source and current ordinal start equal, so ShowOrdinalSource
        /// is false until the column moves.
        /// </summary>
        public ColumnEditItem (Column column)
            {
            _uintID              = column.ID;
            _nOrdinalSource      = column.Ordinal;    
            _nOrdinal            = column.Ordinal;
            _strName             = column.Name;
            _storageType         = column.ColumnType;
            _newColumnFill       = ColumnFill.Nothing;    
            _fillColumnID        = default;
            _fillValue           = string.Empty;
            }

        #endregion

        #region Properties

        public uint?                                    ID  {
            get { return _uintID; }
            }

        public bool                                     IsNew  {
            get { return !_uintID.HasValue ; }
            }

        /// <summary>
        /// One-based for display; a new column's -1 source shows as 0.
        /// </summary>
        public int                                      OrdinalSourceDisp {
            get { return OrdinalSource + 1; }
            }

        public int                                      OrdinalSource {
            get { return _nOrdinalSource; }
            }

        /// <summary>
        /// True only for a loaded column whose position changed, e.g. source 2 and current 4; new
        /// columns (-1) never show it.
        /// </summary>
        public bool                                     ShowOrdinalSource {
            get { return _nOrdinalSource != -1 && _nOrdinalSource != _nOrdinal; }
            }

        public int                                      OrdinalDisp {
            get { return Ordinal + 1; }
            }

        public int                                      Ordinal {
            get  {
                // Computed on first read after a reset; without an owner it stays -1 and is asked
                // again next time.
                if (_nOrdinal == -1 && _owner != null)
                    {
                    _nOrdinal   = _owner.IndexOf (this);
                    }
                return _nOrdinal; 
                }
            }

        public string                                   Name {
            get { return _strName; }
            set 
                {
                // The owner's change count is bumped only when SetAndNotify reports a change, so
                // re-entering the same name is not counted.
                if (SetAndNotify (ref _strName, value))
                    _owner?._IncChangeCount(); 
                }
            }

        public TextType?                               ColumnType  {
            get { return _storageType; }
            set 
                { 
                if (SetAndNotify (ref _storageType, value))
                    _owner?._IncChangeCount(); 
                }
            }

        public ColumnFill?                              NewColumnFill  {
            get { return _newColumnFill; }
            set 
                { 
                // Fill settings only apply to new columns; on existing ones the assignment is
                // silently ignored, with no notification or count change.
                if (!IsNew)
                    return; 

                if (SetAndNotify (ref _newColumnFill, value))
                    _owner?._IncChangeCount(); 
                }
            }
        
        public uint?                                    FillColumnID {
            get { return _fillColumnID; }
            set 
                { 
                if (!IsNew)
                    return; 

                if (SetAndNotify (ref _fillColumnID, value))
                    _owner?._IncChangeCount(); 
                }
            }

        public string                                   FillValue {
            get { return _fillValue; }
            set 
                { 
                if (!IsNew)
                    return; 

                if (SetAndNotify (ref _fillValue, value))
                    _owner?._IncChangeCount();  
                }
            }

        public ColumnEditItemCollection                       Owner {
            get { return _owner; }
            internal set { _owner = value; }
            }

        #endregion       

        #region Methods

        public override string ToString ()
            {
            return $"{Ordinal} - {Name}";
            }

        /// <summary>
        /// Drops the cached ordinal after the owner's order changes. The two notifications make
        /// bindings re-read OrdinalDisp and ShowOrdinalSource, which recomputes the index through
        /// Ordinal. Nothing happens without an owner or when the value is already reset.
        /// </summary>
        internal void                                   RefreshOrdinal ()
            {
            if (_owner == null)
                return;

            if (_nOrdinal == -1)
                return;

            _nOrdinal = -1;

            RaisePropertyChanged(nameof(OrdinalDisp));
            RaisePropertyChanged(nameof(ShowOrdinalSource));
            }
        #endregion
        }
    }
