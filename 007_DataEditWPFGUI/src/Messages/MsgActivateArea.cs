/*
 * Immutable message that carries one activation area. It is set in the constructor and exposed
 * read-only.
 */
using DataEdit.Engine.Actions.Constant.Execution;
using Microsoft.Win32;

namespace DataEdit.WPFGUI.Messages
{
    public class MsgActivateArea
    {
        // Fields
        private readonly ActivationArea _area;

        // Constructor
        public MsgActivateArea(ActivationArea area)
        {
            _area = area;
        }

        public ActivationArea Area => _area;
    }
}
