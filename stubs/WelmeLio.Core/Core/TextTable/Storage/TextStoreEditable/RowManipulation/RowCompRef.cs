// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation
{
    /// <summary>
    /// A row as a key: two keys are equal when their rows' chosen cells compare equal by the
    /// accessor (used to find duplicate rows in sets and dictionaries).
    /// </summary>
    public class RowCompRef : IEquatable<RowCompRef>
    {
        private readonly RowAccessor _accessor;
        private readonly int _hash;

        public RowCompRef(RowAccessor accessor, Row row)
        {
            _accessor = accessor;
            Row = row;
            _hash = accessor.RowHash(row);
        }

        public Row Row { get; }

        public bool Equals(RowCompRef other)
        {
            if (other is null) { return false; }
            return _hash == other._hash && _accessor.RowsEqual(Row, other.Row);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as RowCompRef);
        }

        public override int GetHashCode()
        {
            return _hash;
        }
    }
}
