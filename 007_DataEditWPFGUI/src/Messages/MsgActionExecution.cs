/*
 * Immutable message that carries one execution type. It is set in the constructor and only read
 * afterwards.
 */
using DataEdit.WPFGUI.Messages.Constant;

namespace DataEdit.WPFGUI.Messages
{
    public class MsgActionExecution
    {
        // Fields
        private readonly ExecutionType _execution;

        // Constructor
        public MsgActionExecution(ExecutionType execution)
        {
            _execution = execution;
        }

        public ExecutionType Execution => _execution;
    }
}
