/*
 * Immutable message that carries one change type for the data view, fixed at construction.
 */
using DataEdit.WPFGUI.Messages.Constant;

namespace DataEdit.WPFGUI.Messages
{
    public class MsgDataViewChange
    {
        // Fields
        private readonly ChangeType _change;

        // Constructor
        public MsgDataViewChange(ChangeType change)
        {
            _change = change;
        }

        public ChangeType Change => _change;
    }
}
