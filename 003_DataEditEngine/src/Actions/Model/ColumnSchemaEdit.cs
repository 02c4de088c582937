using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;

namespace DataEdit.Engine.Actions.Model
{
    /// <summary>
    /// One column entry of an editable schema: an optional column ID, an ordinal, a name, a storage
    /// type, and an optional column ID or value to fill from.
    /// </summary>
    public class ColumnSchemaEdit
    {
        public ColumnSchemaEdit()
        {
            ColumnID = null;
            // Defaults are no column ID, ordinal -1, an empty name, Text storage, no fill column
            // and an empty fill value.
            Ordinal = -1;
            Name = string.Empty;
            StorageType = TextType.Text;
            FillColumnID = null;
            FillValue = string.Empty;
        }

        public uint? ColumnID { get; set; }

        public int Ordinal { get; set; }

        public string Name { get; set; }

        public TextType StorageType { get; set; }

        public uint? FillColumnID { get; set; }

        public string FillValue { get; set; }
    }
}
