/*
 * Contract for a synchronous editor command that runs against a context and reports what must be
 * refreshed afterwards, which area to activate, and a result message with its level.
 */
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.Actions.Constant.Execution;

namespace DataEdit.Engine.Actions.Interface
{
    public interface ICommandAction
    {
        bool StructureChange { get; }
        bool RefreshClipboard { get; }
        bool RefreshConfiguration { get; }
        bool CheckDocument { get; }
        bool MemoryClean { get; }

        ActivationArea ActivateArea { get; }

        RefreshFlags RefreshFlags { get; }
        string ResultMessage { get; }
        MessageLevel ResultLevel { get; }

        ActionCapture Execute(ActionContext context, object objParams);
    }
}
