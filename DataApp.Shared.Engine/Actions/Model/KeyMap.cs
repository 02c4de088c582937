using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;

namespace DataApp.Shared.Engine.Actions.Model
{
    /// <summary>
    /// One key column of a join: the column of the imported source matched against the column of
    /// the target, both by index.
    /// </summary>
    public class KeyMap
    {
        public KeyMap(int sourceIndex, int targetIndex)
        {
            SourceIndex = sourceIndex;
            TargetIndex = targetIndex;
        }

        /// <summary>The index of the key column in the imported source.</summary>
        public int SourceIndex { get; }

        /// <summary>The index of the key column in the target.</summary>
        public int TargetIndex { get; }

        /// <summary>The type the key values are compared as; text unless set.</summary>
        public TextType DataType { get; set; } = TextType.Text;
    }
}
