/*
 * Each definition element exposes its parent, so the tree can be walked upward to the root.
 */
namespace DataTools.Engine.Operation.Interface
{
    public interface IOperationDefinitionElement
    {
        IOperationDefinitionElement Parent { get; }
    }
}
