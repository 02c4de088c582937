// Replacement for the framework's table column (WelmeLio.Core.TextTable); called members only.
using System;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;

namespace WelmeLio.Core.TextTable.Storage.Shared.Storage
{
    /// <summary>
    /// A named column of a table. ID is unique within its collection and kept by shadow copies;
    /// Index is its position in the collection that holds it.
    /// </summary>
    public class DataColumn : IDataColumn
    {
        public DataColumn()
        {
        }

        public DataColumn(String name)
        {
            Name = name;
        }

        public UInt32 ID { get; set; }

        public String Name { get; set; }

        public Int32 Index { get; internal set; } = -1;

        /// <summary>The column's place (its Index), as row readers ask for it.</summary>
        public Int32 Ordinal => Index;

        /// <summary>The type the column's text is read as.</summary>
        public TextType DataType { get; set; }

        /// <summary>A copy with the same ID and name, not yet in any collection.</summary>
        public virtual DataColumn Clone()
        {
            DataColumn copy = (DataColumn)MemberwiseClone();
            copy.Index = -1;
            return copy;
        }

        public override String ToString()
        {
            return Name;
        }
    }
}
