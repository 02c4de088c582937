/*
 * Immutable message that carries one change type for activity panels, fixed when it is
 * constructed.
 */
using DataEdit.WPFGUI.Messages.Constant;

namespace DataEdit.WPFGUI.Messages
{
    public class MsgActivityPanelChange
    {
        // Fields
        private readonly ChangeType _change;

        // Constructor
        public MsgActivityPanelChange(ChangeType change)
        {
            _change = change;
        }

        public ChangeType Change => _change;
    }
}
