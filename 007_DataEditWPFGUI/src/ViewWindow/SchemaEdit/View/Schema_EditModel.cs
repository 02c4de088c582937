/*
 * View model for editing one or more selected columns together. Assigning Columns loads each panel
 * field from the selection with UpdateMultiField while _loading is set, so the field setters do
 * not write back during the load. Afterwards, each field setter pushes its new value to every
 * selected item through UpdateMultiFieldSource. The three bool? fill properties mirror
 * NewColumnFill for radio-style binding, and FillColumn maps between stored column IDs and entries
 * of the source column view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelmeLio.Core.Common;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using DataEdit.WPFGUI.ViewWindow.SchemaEdit.Model;
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewWindow.SchemaEdit.Constant;
using WelmeLio.Core.Text.Helper;

namespace DataEdit.WPFGUI.ViewWindow.SchemaEdit.View
{
    public class Schema_EditModel
    :   Schema_BaseModel
    {
        #region Data Members

        /// <summary>
        /// Source of the column entries that the fill picker selects from, also exposed as
        /// ColumnsView.
        /// </summary>
        private readonly ColumnItemCollection                       _sourceColumnView;
        private ColumnEditItem[]                                   _columnsEdit;

        /// <summary>
        /// True only while Columns is loading the fields, to stop those assignments from being
        /// copied back into the items.
        /// </summary>
        private bool                                                _loading = false; 

        private string                                              _columnName;
        private TextType?                                           _columnType;
        private bool                                                _isNew;

        private ColumnFill?                                         _newColumnFill = ColumnFill.Nothing;
        private ColumnItem                                          _fillColumn;
        private string                                              _fillValue = string.Empty;

        #endregion

        #region Constructors

        public Schema_EditModel (ColumnItemCollection sourceColumnView)
            {
            _sourceColumnView = sourceColumnView;
            Title = "Edit Data Column";
            }

        #endregion

        #region Properties

        public ColumnEditItem[]                                    Columns {
            get { return _columnsEdit; }
            set 
                {
                // An array compares by reference, so assigning the same array again skips the
                // reload; assigning null passes this check and then fails in Select.
                if (Object.Equals(_columnsEdit, value))
                    return;

                _columnsEdit = value;

                try
                    {
                    // The reset sits in finally, so an exception during the load cannot leave
                    // write-back switched off.
                    _loading = true;
                    UpdateMultiField(this, nameof(Name), 
                            _columnsEdit.Select(r => r.Name), 
                            default);
                    UpdateMultiField(this, nameof(ColumnType), 
                            _columnsEdit.Select(r => r.ColumnType), 
                            default);
                    // A selection that mixes new and existing columns reports true.
                    UpdateMultiField(this, nameof(IsNew), 
                            _columnsEdit.Select(r => r.IsNew), 
                            true);
                    // Mixed fills give null, which in turn makes all three fill flags null.
                    UpdateMultiField(this, nameof(NewColumnFill), 
                            _columnsEdit.Select(r => r.NewColumnFill), 
                            default);
                    // FillColumnID is turned into the matching ColumnItem from the source view so
                    // the picker can select it; an empty one shows no column.
                    UpdateMultiField(this, nameof(FillColumn), 
                            _columnsEdit.Select(r => r.FillColumnID.HasValue ? _sourceColumnView.FromID (r.FillColumnID) : null), null);
                    UpdateMultiField(this, nameof(FillValue), 
                            _columnsEdit.Select(r => r.FillValue), 
                            default);
                    }
                finally
                    {
                    _loading = false;
                    }

                RaisePropertyChanged("Columns");
                }
            }

        public string                                               Name {
            get { return _columnName; }
            set 
                {
                // Only a real change is copied to the selection, and never while loading.
                if (SetAndNotify(ref _columnName, value))
                    {
                    if (!_loading)
                        UpdateMultiFieldSource(_columnsEdit, nameof(Name), value);
                    }
                }
            }

        public TextType?                                            ColumnType {
            get { return _columnType; }
            set 
                {
                if (SetAndNotify(ref _columnType, value))
                    {
                    if (!_loading)
                        UpdateMultiFieldSource(_columnsEdit, nameof(ColumnType), value);
                    }
                }
            }

        public bool                                                 IsNew {
            get { return _isNew; }
            set 
                {
                // Display only; unlike the other fields, it is never written back to the items.
                SetAndNotify(ref _isNew, value);
                }
            }

        public ColumnFill?                                          NewColumnFill {
            get { return _newColumnFill; }
            set 
                {
                if (SetAndNotify(ref _newColumnFill, value))
                    {
                    if (!_loading)
                        UpdateMultiFieldSource(_columnsEdit, nameof(NewColumnFill), value);

                    // The three flags are derived from this field, so they are re-announced
                    // whenever it changes, including during a load.
                    RaisePropertyChanged(nameof(NewColumnFill_Empty));
                    RaisePropertyChanged(nameof(NewColumnFill_Copy));
                    RaisePropertyChanged(nameof(NewColumnFill_Text));
                    }
                }
            }

        public bool?                                                NewColumnFill_Empty {
            // Null when the selection has mixed fills; setting false is ignored, so only the
            // option being chosen changes the fill.
            get { return _newColumnFill == null ? default(bool?) : _newColumnFill == ColumnFill.Nothing; }
            set 
                { 
                if (value == true)
                    NewColumnFill = ColumnFill.Nothing;
                }
            }

        public bool?                                                NewColumnFill_Copy {
            get { return _newColumnFill == null ? default(bool?) : _newColumnFill == ColumnFill.Copy; }
            set 
                {
                if (value == true)
                    NewColumnFill = ColumnFill.Copy;
                }
            }

        public bool?                                                NewColumnFill_Text {
            get { return _newColumnFill == null ? default(bool?) : _newColumnFill == ColumnFill.Value; }
            set 
                {  
                if (value == true)
                    NewColumnFill = ColumnFill.Value;
                }
            }

        public ColumnItem                                           FillColumn {
            get { return _fillColumn; }
            set 
                {
                if (SetAndNotify(ref _fillColumn, value))
                    {
                    if (!_loading)
                        {
                        // Clearing the picker does not clear the items' source column; only a
                        // chosen entry is written.
                        if (value == null)
                            return;

                        // The picker's entry is stored on the items as its column's ID.
                        UpdateMultiFieldSource(_columnsEdit, nameof(ColumnEditItem.FillColumnID), value?.Column?.ID);
                        }
                    }
                }
            }

        /// <summary>
        /// Copied to the items like the other fields, but each item keeps it only if it is a new
        /// column.
        /// </summary>
        public string                                               FillValue {
            get { return _fillValue; }
            set 
                {
                if (SetAndNotify(ref _fillValue, value))
                    {
                    if (!_loading)
                        UpdateMultiFieldSource(_columnsEdit, nameof(ColumnEditItem.FillValue), value);
                    }
                }
            }

        public IEnumerable<ListEntry<TextType?>>                    ColumnTypes {
            get { return Enum<TextType?>.GetDisplayList(string.Empty); }
            }

        public ColumnItemCollection                                 ColumnsView {
             get { return _sourceColumnView; }
            }

        #endregion       
        }
    }
