/*
 * Immutable message that carries one change type for the document, fixed at construction.
 */
using DataEdit.WPFGUI.Messages.Constant;

namespace DataEdit.WPFGUI.Messages
{
    public class MsgDocumentChange
    {
        // Fields
        private readonly ChangeType _change;

        // Constructor
        public MsgDocumentChange(ChangeType change)
        {
            _change = change;
        }

        public ChangeType Change => _change;
    }
}
