// Replacement for the framework's show-index message (WelmeLio.Core.WPFGUI.Messages); called members only.
namespace WelmeLio.Core.WPFGUI.Messages
{
    /// <summary>Asks the views to bring an item into view: the item kind (Name, e.g. "Column") and its index.</summary>
    public class MsgShowIndex
    {
        public MsgShowIndex(string name, int index = -1)
        {
            Name = name;
            Index = index;
        }

        public string Name { get; }

        public int Index { get; }
    }
}
