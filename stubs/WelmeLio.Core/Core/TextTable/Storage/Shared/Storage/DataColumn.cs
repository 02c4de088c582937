// Replacement for the framework's table column (WelmeLio.Core.TextTable); called members only.
using System;

namespace WelmeLio.Core.TextTable.Storage.Shared.Storage
{
    /// <summary>
    /// A named column of a table. ID is unique within its collection and kept by shadow copies;
    /// Index is its position in the collection that holds it.
    /// </summary>
    public class DataColumn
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
