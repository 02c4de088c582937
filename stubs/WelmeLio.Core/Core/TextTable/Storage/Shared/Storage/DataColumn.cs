// Replacement for the framework's table column (WelmeLio.Core.TextTable); called members only.
using System;
using System.IO;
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

        /// <summary>A new column made for the collection (it takes its ID when added).</summary>
        public DataColumn(IDataColumnCollection columnsOwner)
        {
        }

        /// <summary>A copy of a column: its name, and its ID unless bNewID asks for a new one.</summary>
        public DataColumn(IDataColumnCollection columnsOwner, IColumnEx column, Boolean bNewID)
        {
            Name = column.Name;
            ID = bNewID ? 0 : column.ID;
            DataType = (column as DataColumn)?.DataType ?? TextType.None;
        }

        /// <summary>A column read back: its ID, then its name.</summary>
        public DataColumn(IDataColumnCollection columnsOwner, BinaryReader binaryReader)
        {
            ID = binaryReader.ReadUInt32();
            Name = binaryReader.ReadString();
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
