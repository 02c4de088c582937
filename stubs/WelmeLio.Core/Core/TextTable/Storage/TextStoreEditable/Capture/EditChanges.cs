// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture
{
    /// <summary>A cell's text changed.</summary>
    internal class ChangeCell : EditChange
    {
        private readonly Row _row;
        private readonly int _slot;
        private readonly string _oldValue;

        public ChangeCell(Row row, int slot, string oldValue)
        {
            _row = row;
            _slot = slot;
            _oldValue = oldValue;
        }

        public override bool IsCellChange => true;

        public override void Revert()
        {
            _row.SetSlot(_slot, _oldValue);
        }
    }

    /// <summary>Rows were put into a row list at an index.</summary>
    internal class ChangeRowsInserted : EditChange
    {
        private readonly RowCollection _rows;
        private readonly int _index;
        private readonly int _count;

        public ChangeRowsInserted(RowCollection rows, int index, int count)
        {
            _rows = rows;
            _index = index;
            _count = count;
        }

        public override void Revert()
        {
            _rows.RemoveRange(_index, _count);
        }
    }

    /// <summary>Rows were taken out of a row list at an index.</summary>
    internal class ChangeRowsRemoved : EditChange
    {
        private readonly RowCollection _rows;
        private readonly int _index;
        private readonly Row[] _removed;

        public ChangeRowsRemoved(RowCollection rows, int index, Row[] removed)
        {
            _rows = rows;
            _index = index;
            _removed = removed;
        }

        public override void Revert()
        {
            _rows.InsertRange(_index, _removed);
        }
    }

    /// <summary>A run of rows moved within a row list.</summary>
    internal class ChangeRowsMoved : EditChange
    {
        private readonly RowCollection _rows;
        private readonly int _from;
        private readonly int _count;
        private readonly int _to;

        public ChangeRowsMoved(RowCollection rows, int from, int count, int to)
        {
            _rows = rows;
            _from = from;
            _count = count;
            _to = to;
        }

        public override void Revert()
        {
            _rows.MoveRange(_to, _count, _from);
        }
    }

    /// <summary>A row list was put in another order.</summary>
    internal class ChangeRowOrder : EditChange
    {
        private readonly RowCollection _rows;
        private readonly Row[] _oldOrder;

        public ChangeRowOrder(RowCollection rows, Row[] oldOrder)
        {
            _rows = rows;
            _oldOrder = oldOrder;
        }

        public override void Revert()
        {
            _rows.SetOrder(_oldOrder);
        }
    }

    /// <summary>A column was put into the columns.</summary>
    internal class ChangeColumnInserted : EditChange
    {
        private readonly ColumnCollection _columns;
        private readonly Column _column;

        public ChangeColumnInserted(ColumnCollection columns, Column column)
        {
            _columns = columns;
            _column = column;
        }

        public override void Revert()
        {
            _columns.Remove(_column);
        }
    }

    /// <summary>A column was taken out of the columns at an index.</summary>
    internal class ChangeColumnRemoved : EditChange
    {
        private readonly ColumnCollection _columns;
        private readonly int _index;
        private readonly Column _column;

        public ChangeColumnRemoved(ColumnCollection columns, int index, Column column)
        {
            _columns = columns;
            _index = index;
            _column = column;
        }

        public override void Revert()
        {
            _columns.Insert(_index, _column);
        }
    }

    /// <summary>A column moved to another index.</summary>
    internal class ChangeColumnMoved : EditChange
    {
        private readonly ColumnCollection _columns;
        private readonly Column _column;
        private readonly int _from;

        public ChangeColumnMoved(ColumnCollection columns, Column column, int from)
        {
            _columns = columns;
            _column = column;
            _from = from;
        }

        public override void Revert()
        {
            _columns.Move(_column, _from);
        }
    }

    /// <summary>A column moved among a view's columns.</summary>
    internal class ChangeViewColumnMoved : EditChange
    {
        private readonly Views.ColumnViewCollection _columns;
        private readonly Views.ColumnView _column;
        private readonly int _from;

        public ChangeViewColumnMoved(Views.ColumnViewCollection columns, Views.ColumnView column, int from)
        {
            _columns = columns;
            _column = column;
            _from = from;
        }

        public override void Revert()
        {
            _columns.Move(_column, _from);
        }
    }

    /// <summary>A column's name or type changed.</summary>
    internal class ChangeColumnProperty : EditChange
    {
        private readonly Column _column;
        private readonly string _property;
        private readonly object _oldValue;

        public ChangeColumnProperty(Column column, string property, object oldValue)
        {
            _column = column;
            _property = property;
            _oldValue = oldValue;
        }

        public override void Revert()
        {
            if (_property == nameof(Column.Name))
            {
                _column.Name = (string)_oldValue;
            }
            else
            {
                _column.ColumnType = (Constant.TextType)_oldValue;
            }
        }
    }
}
