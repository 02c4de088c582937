/*
 * Marks an asynchronous command as inline through ICommandActionAsyncInline, adding no members of
 * its own.
 */
using DataEdit.Engine.Actions.Interface;

namespace DataEdit.Engine.Actions.Direct.Shared
{
    public abstract class CmdActionAsyncInlineBase : CmdActionAsyncBase, ICommandActionAsyncInline
    {
        protected CmdActionAsyncInlineBase()
        {
        }
    }
}
