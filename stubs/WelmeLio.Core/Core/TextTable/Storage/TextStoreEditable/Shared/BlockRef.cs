// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Shared
{
    /// <summary>
    /// A run of rows: the first row's index and the number of rows.
    /// </summary>
    public class BlockRef
    {
        public BlockRef(int index, int count)
        {
            Index = index;
            Count = count;
        }

        public int Index { get; }

        public int Count { get; }

        public override string ToString()
        {
            return Index.ToString() + "+" + Count.ToString();
        }
    }
}
