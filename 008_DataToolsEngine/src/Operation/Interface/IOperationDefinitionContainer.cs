/*
 * An ordered, index-based collection of child definition elements; it is itself an element with a
 * parent. It supports insert, remove, lookup and move by position.
 */
using WelmeLio.Core.Collections.Constant;

namespace DataTools.Engine.Operation.Interface
{
    /// <summary>
    /// Container of additional rule elements.
    /// </summary>
    public interface IOperationDefinitionContainer : IOperationDefinitionElement
    {
        int Count { get; }
        IOperationDefinitionElement this[int index] { get; }
        void RemoveAt(int index);
        void Insert(int index, IOperationDefinitionElement ruleElement);
        int IndexOf(IOperationDefinitionElement ruleElement);
        /// <summary>
        /// Takes a start index and an offset rather than a target index.
        /// </summary>
        void MoveItem(int index, int offset);
    }
}
