/*
 * Immutable message that carries one change type for configuration, fixed when it is constructed.
 */
using DataEdit.WPFGUI.Messages.Constant;

namespace DataEdit.WPFGUI.Messages
{
    public class MsgConfigurationChange
    {
        // Fields
        private readonly ChangeType _change;

        // Constructor
        public MsgConfigurationChange(ChangeType change)
        {
            _change = change;
        }

        public ChangeType Change => _change;
    }
}
