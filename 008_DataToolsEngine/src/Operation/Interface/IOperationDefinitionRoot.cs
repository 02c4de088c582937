/*
 * Root of a definition tree. Its elements report value changes and container changes to it, and it
 * can recompute whether the definition can run.
 */
namespace DataTools.Engine.Operation.Interface
{
    /// <summary>
    /// Interface which is supported by the root element of a OperationDefinition.
    /// </summary>
    public interface IOperationDefinitionRoot : IOperationDefinitionElement
    {
        string Name { get; }
        /// <summary>
        /// The changing call carries the value as well as the property name, while the changed call
        /// carries only the name.
        /// </summary>
        void OnValueChanging(IOperationDefinitionElement sender, string propertyName, object value);
        void OnValueChanged(IOperationDefinitionElement sender, string propertyName);
        void OnContainerChange(IOperationDefinitionContainer sender, WelmeLio.Core.Collections.Constant.CollectionChangeAction changeAction, int intPosition);
        /// <summary>
        /// This overload takes a second index alongside the position of the change.
        /// </summary>
        void OnContainerChange(IOperationDefinitionContainer sender, WelmeLio.Core.Collections.Constant.CollectionChangeAction changeAction, int intPosition, int intOtherIndex);
        void RefreshExecutable();
    }
}
