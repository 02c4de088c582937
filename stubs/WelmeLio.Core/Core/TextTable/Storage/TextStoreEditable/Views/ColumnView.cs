// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views
{
    /// <summary>
    /// How a view shows a column: its place among the view's columns and whether it is shown.
    /// </summary>
    public class ColumnView
    {
        private bool _visible = true;

        internal ColumnView(ColumnViewCollection owner, Column column)
        {
            Owner = owner;
            Column = column;
        }

        internal ColumnViewCollection Owner { get; }

        public Column Column { get; }

        public uint ID => Column.ID;

        /// <summary>Place among the view's columns (shown or not).</summary>
        public int Index => Owner.IndexOf(this);

        public bool Visible
        {
            get => _visible;
            set
            {
                if (_visible == value) { return; }
                _visible = value;
                Owner.OnChanged(false);
            }
        }

        /// <summary>Width the grid last gave the column (0 when not set).</summary>
        public double Width { get; set; }

        /// <summary>Moves the column by offset places among the view's columns (right when positive).</summary>
        public void MoveItem(int offset)
        {
            Owner.Move(this, Index + offset);
        }

        /// <summary>Moves the column to the given place in the view.</summary>
        public void MoveItemTo(int index)
        {
            Owner.Move(this, index);
        }

        public override string ToString()
        {
            return Column.DisplayName();
        }
    }
}
