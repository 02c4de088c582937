using WelmeLio.Core.Common;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;

namespace DataEdit.WPFGUI.ViewControl.ColumnSelectCreate.Model
{
    /// <summary>
    /// Provides a Model class to provide an Items for a ColumnCreateItemCollection.
    /// </summary>
    public class ColumnCreateItem : NotificationObject
    {
        private ColumnCreateItemCollection _owner = null;
        private readonly Column _createColumn = null;

        private string _newName = null;
        private bool _overflowColumn = false;

        /// <summary>Default Constructor. Creates a new Item.</summary>
        /// <remarks>Sets the <see cref="NewName"/> to default of 'New Column'.</remarks>
        public ColumnCreateItem()
        {
            // A null CreateColumn is what marks this item as 'New'.
            _createColumn = null;
            _newName = "New Column";
        }

        /// <summary>Create Constructor.</summary>
        /// <param name="column">Column to be created with, used as the <see cref="CreateColumn"/> property.</param>
        /// <remarks>Clears the <see cref="NewName"/> to be default of same name.</remarks>
        public ColumnCreateItem(Column column)
        {
            _createColumn = column;
            // With no NewName, the display name comes from the column itself.
            _newName = null;
        }

        /// <summary>Gets the Column used to create the Column with.</summary>
        /// <remarks>Is null for 'New' items.</remarks>
        public Column CreateColumn
        {
            get
            {
                return (_createColumn);
            }
        }

        /// <summary>Gets the display name.</summary>
        /// <remarks>The <see cref="Column.DisplayName"/>, for 'New' items the <see cref="NewName"/>.</remarks>
        public string DisplayName
        {
            get
            {
                if (_createColumn == null) return (_newName);
                return (_createColumn.DisplayName());
            }
        }

        /// <summary>Gets or sets the New Name for 'New' items.</summary>
        public string NewName
        {
            get
            {
                return (_newName);
            }
            set
            {
                // Only a real change bumps the owner's change count; an item not in a collection
                // has no owner and counts nothing.
                if (SetAndNotify(ref _newName, value) == true)
                {
                    _owner?._IncChangeCount();
                }
            }
        }

        /// <summary>Gets the Column Description, for 'New' items the <see cref="NewName"/>.</summary>
        public object ColumnDesc
        {
            get
            {
                // For 'New' items the description is the name string; otherwise it is the Column
                // object, so callers must handle both types.
                if (_createColumn == null) return (_newName);
                return (_createColumn);
            }
        }

        /// <summary>Gets a 'true' if the <see cref="CreateColumn"/> is null i.e. 'New'.</summary>
        public InvertableBool IsNew
        {
            get
            {
                return ((InvertableBool)(_createColumn == null));
            }
        }

        /// <summary>Gets a value indicating whether this item is the overflow column.</summary>
        public bool IsOverflow
        {
            get { return ( _overflowColumn); }
            // Only the owning collection sets this, keeping exactly one overflow item per
            // non-empty list.
            internal set
            {
                SetAndNotify(ref _overflowColumn, value);
            }
        }

        /// <summary>
        /// Gets the owner.
        /// </summary>
        public ColumnCreateItemCollection Owner
        {
            get { return (_owner); }
            internal set { _owner = value; }
        }

        /// <summary>Forces a PropertyChanged of the <see cref="DisplayName"/> value.</summary>
        internal void FireChanged()
        {
            // Raised by the control model when the source column's properties change, since
            // DisplayName reads through to that column.
            RaisePropertyChanged(nameof(DisplayName));
        }
    }
}
