// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable
{
    /// <summary>
    /// A column of a table. The ID stays with the column for its life; Ordinal is its place in the
    /// table. The cells of a column are kept in each row at the column's storage slot, so a column
    /// can be removed and put back (undo) without touching the rows.
    /// </summary>
    public class Column : IColumnEx
    {
        private string _name;
        private TextType _columnType;

        public Column()
            : this(string.Empty, TextType.None)
        {
        }

        public Column(string name, TextType columnType)
        {
            _name = name ?? string.Empty;
            _columnType = columnType;
            Slot = -1;
        }

        #region Properties

        public uint ID { get; internal set; }

        public string Name
        {
            get => _name;
            set
            {
                string newName = value ?? string.Empty;
                if (newName == _name) { return; }
                string oldName = _name;
                _name = newName;
                Collection?.OnColumnPropertyChanged(this, nameof(Name), oldName);
            }
        }

        public TextType ColumnType
        {
            get => _columnType;
            set
            {
                if (value == _columnType) { return; }
                TextType oldType = _columnType;
                _columnType = value;
                Collection?.OnColumnPropertyChanged(this, nameof(ColumnType), oldType);
            }
        }

        /// <summary>The column type under its other name.</summary>
        public TextType DataType
        {
            get => ColumnType;
            set => ColumnType = value;
        }

        /// <summary>Longest text seen or set for the column (0 when unknown).</summary>
        public int Length { get; set; }

        /// <summary>The place of the column in its table, -1 when it is in none.</summary>
        public int Ordinal => Collection == null ? -1 : Collection.IndexOf(this);

        internal ColumnCollection Collection { get; set; }

        internal int Slot { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// The name to show: the name, or "Column n" (1-based) when the column has none.
        /// </summary>
        public string DisplayName()
        {
            if (!string.IsNullOrWhiteSpace(_name)) { return _name; }
            return "Column " + (Ordinal + 1).ToString();
        }

        /// <summary>
        /// Moves the column to another place in its table.
        /// </summary>
        /// <summary>Moves the column to another place in its table; false when it stays where it is.</summary>
        public bool MoveItemTo(int index)
        {
            return Collection != null && Collection.Move(this, index);
        }

        /// <summary>
        /// Moves the column by offset places (right when positive) in its table.
        /// </summary>
        public void MoveItem(int offset)
        {
            if (Collection != null)
            {
                Collection.Move(this, Collection.IndexOf(this) + offset);
            }
        }

        /// <summary>
        /// The CLR type a column type's values parse to.
        /// </summary>
        public static Type ColumnTypeToSystemType(TextType textType)
        {
            switch (textType)
            {
                case TextType.Integer:
                case TextType.Text_Length:
                    return typeof(long);
                case TextType.Double:
                case TextType.Percentage:
                    return typeof(double);
                case TextType.Currency:
                    return typeof(decimal);
                case TextType.Date:
                case TextType.Time:
                case TextType.DateTime:
                case TextType.Month_and_Year:
                    return typeof(DateTime);
                case TextType.Boolean:
                    return typeof(bool);
                default:
                    return typeof(string);
            }
        }

        public override string ToString()
        {
            return DisplayName();
        }

        #endregion
    }
}
