/*
 * Immutable message that carries one change type for a sub panel, fixed at construction.
 */
using DataEdit.WPFGUI.Messages.Constant;

namespace DataEdit.WPFGUI.Messages
{
    public class MsgSubPanelChange
    {
        // Fields
        private readonly ChangeType _change;

        // Constructor
        public MsgSubPanelChange(ChangeType change)
        {
            _change = change;
        }

        public ChangeType Change => _change;
    }
}
