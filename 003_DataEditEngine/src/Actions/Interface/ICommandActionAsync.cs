/*
 * Command variant that can also run with a monitor supplied by the caller.
 */
using DataEdit.Engine.Actions.Shared;

using WelmeLio.Core.Architecture.Interface;

namespace DataEdit.Engine.Actions.Interface
{
    public interface ICommandActionAsync : ICommandAction
    {
        void ExecuteAsync(ActionContext context, object objParams, IMonitor monitor);
    }
}
