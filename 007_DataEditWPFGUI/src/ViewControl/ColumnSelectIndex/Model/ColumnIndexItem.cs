/*
 * One entry in the index list: it either wraps an existing Column or stands for a new column with
 * its own editable name, and it holds 1-based start and end positions. Each setter raises a change
 * notification and, only when the value actually changes, bumps the owning collection's change
 * count. Owner is set and cleared by ColumnIndexItemCollection as the item joins or leaves it.
 */
using WelmeLio.Core.Common;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataEdit.WPFGUI.ViewControl.ColumnSelectIndex.Model
{
	public class ColumnIndexItem : NotificationObject
	{
		private ColumnIndexItemCollection _owner;

		private readonly Column _createColumn = null;

		private string _newName;
		private int? _startPosition;
		private int? _endPosition;

		/// <summary>
		/// Entries made without a column start with the name "New Column".
		/// </summary>
		public ColumnIndexItem()
		{
			_createColumn = null;
			_newName = "New Column";
		}

		public ColumnIndexItem(Column column)
		{
			_createColumn = column;
			_newName = null;
		}

		public Column CreateColumn => _createColumn;

		/// <summary>
		/// Existing columns show their own display name, so NewName is only shown for new entries.
		/// </summary>
		public string DisplayName => _createColumn == null ? _newName : _createColumn.DisplayName();


		public string NewName
		{
			get => _newName;
			set
			{
				if (SetAndNotify(ref _newName, value))
				{
					_owner?._IncChangeCount();
				}
			}
		}

		public int? StartPosition
		{
			get => _startPosition;
			set
			{
				if(SetAndNotify(ref _startPosition, value))
				{
					_owner?._IncChangeCount();
				}
			}
		}

		/// <summary>
		/// Converts the 1-based position to a 0-based index: StartPosition 5 gives 4, and null
		/// stays null.
		/// </summary>
		public int? StartPositionIndex
		{
			get => _startPosition is null ? null : _startPosition - 1;
		}

		public int? EndPosition
		{
			get => _endPosition;
			set
			{
				if (SetAndNotify(ref _endPosition, value))
				{
					_owner?._IncChangeCount();
				}
			}
		}

		public int? EndPositionIndex
		{
			get => _endPosition is null ? null : _endPosition - 1;
		}

		/// <summary>
		/// True exactly when the entry wraps no existing column.
		/// </summary>
		public InvertableBool IsNew => (InvertableBool)(_createColumn == null);

		public ColumnIndexItemCollection Owner { get => _owner; internal set => _owner = value; }

		/// <summary>
		/// Only DisplayName is refreshed, because that is the single value taken from the wrapped
		/// column.
		/// </summary>
		internal void FireChanged() =>
			RaisePropertyChanged("DisplayName");
	}
}
