/*
 * Immutable message that carries one change type for the selection, fixed at construction.
 */
using DataEdit.WPFGUI.Messages.Constant;

namespace DataEdit.WPFGUI.Messages
{
    public class MsgSelectionChange
    {
        // Fields
        private readonly ChangeType _change;

        // Constructor
        public MsgSelectionChange(ChangeType change)
        {
            _change = change;
        }

        public ChangeType Change => _change;
    }
}
