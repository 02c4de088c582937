/*
 * Base for commands that do their work in ExecuteAsync, which receives a monitor for progress and
 * cancellation, alongside the Execute inherited from CmdActionBase.
 */
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.Architecture.Interface;

namespace DataEdit.Engine.Actions.Direct.Shared
{
    public abstract class CmdActionAsyncBase : CmdActionBase, ICommandActionAsync
    {
        protected CmdActionAsyncBase()
        {
        }

        public abstract void ExecuteAsync(ActionContext context, object objParams, IMonitor monitor);
    }
}
