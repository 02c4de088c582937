/*
 * Kinds of change reported for operation definitions, with separate before and after states.
 */
namespace DataTools.Engine.Operation.Events
{
    public enum OperationChangeAction
    {
        Added,
        Changing,
        Changed,
        Removed,
        Moved
    }
}
