// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System;
using System.Collections.Generic;

namespace WelmeLio.Core.TextTable.Storage.Shared.Storage
{
    /// <summary>
    /// A row of cell texts kept by the columns' places (a DataColumn's Index).
    /// </summary>
    public class DataRow
    {
        private readonly List<String> _values = new List<String>();

        public String this[DataColumn column]
        {
            get => this[column.Index];
            set => this[column.Index] = value;
        }

        /// <summary>The cell at the column place (empty past the end).</summary>
        public String this[Int32 index]
        {
            get => index >= 0 && index < _values.Count ? _values[index] ?? String.Empty : String.Empty;
            set
            {
                if (index < 0) { return; }
                while (_values.Count <= index)
                {
                    _values.Add(String.Empty);
                }
                _values[index] = value ?? String.Empty;
            }
        }
    }
}
