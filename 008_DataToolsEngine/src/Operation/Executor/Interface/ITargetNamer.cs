/*
 * Produces a group name for a row, given the operation context in which it is processed.
 */
using DataTools.Engine.Operation.Executor.Shared;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataTools.Engine.Operation.Executor.Interface
{
    public interface ITargetNamer
    {
        string MakeGroupName(OperationContext operationContext, ITextRow row);
    }
}
