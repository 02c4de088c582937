using DataTools.Engine.Operation.Interface;

namespace DataTools.Engine.Helper
{
    /// <summary>
    /// Extension methods for working with Operation Elements.
    /// </summary>
    public static class ElementExtensions
    {
        /// <summary>
        /// Find the optional container for this element
        /// </summary>
        /// <param name="ruleElement"></param>
        /// <returns><see cref="IOperationDefinitionContainer"/> or null</returns>
        public static IOperationDefinitionContainer GetContainer(this IOperationDefinitionElement ruleElement)
        {
            // Returns null when the element has no parent or when the parent is not a container.
            return ruleElement?.Parent as IOperationDefinitionContainer;
        }
        /// <summary>
        /// Find the top rule element to which this element belongs.
        /// </summary>
        /// <param name="ruleElement"></param>
        /// <returns><see cref="IOperationDefinitionElement"/>or null</returns>
        public static IOperationDefinitionElement GetElement(this IOperationDefinitionElement ruleElement)
        {
            for (IOperationDefinitionElement ruleItem = ruleElement; ruleItem != null; ruleItem = ruleItem.Parent)
            {
                if (ruleItem is IOperationDefinitionRoot)
                    break;
                if (ruleItem.IsRuleElement())
                    return ruleItem;
            }

            return null;
        }
        /// <summary>
        /// Same walk as GetElement, but it keeps the outermost match, the one nearest the root.
        /// </summary>
        public static IOperationDefinitionElement GetLastElement(this IOperationDefinitionElement ruleElement)
        {
            IOperationDefinitionElement lastElement = null;
            for (IOperationDefinitionElement ruleItem = ruleElement; ruleItem != null; ruleItem = ruleItem.Parent)
            {
                if (ruleItem is IOperationDefinitionRoot)
                    break;
                if (ruleItem.IsRuleElement())
                    lastElement = ruleItem;
            }

            return lastElement;
        }
        /// <summary>
        /// Returns null when the chain of parents ends without reaching a root.
        /// </summary>
        public static IOperationDefinitionRoot GetRootElement(this IOperationDefinitionElement ruleElement)
        {
            IOperationDefinitionElement ruleItem = ruleElement;
            for (; ruleItem != null; ruleItem = ruleItem.Parent)
            {
                if (ruleItem is IOperationDefinitionRoot)
                    break;
            }
            return ruleItem as IOperationDefinitionRoot;
        }
        /// <summary>
        /// Check if this is an element which directly belongs to a root element. 
        /// </summary>
        /// <param name="ruleElement"></param>
        /// <returns>True or False</returns>
        public static bool IsRuleElement(this IOperationDefinitionElement ruleElement)
        {
            IOperationDefinitionContainer ruleContainer = ruleElement?.Parent as IOperationDefinitionContainer;
            return (ruleContainer != null) && (ruleContainer.Parent is IOperationDefinitionRoot);
        }
    }
}
