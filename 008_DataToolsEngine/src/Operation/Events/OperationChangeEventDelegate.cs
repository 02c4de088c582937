/*
 * Handler signature for change events raised by an operation definition.
 */
using DataTools.Engine.Operation.Definition.Shared;

namespace DataTools.Engine.Operation.Events
{
    public delegate void OperationChangeEventDelegate(OperationDefinition_Base sender, OperationChangeEventArgs args);
}
