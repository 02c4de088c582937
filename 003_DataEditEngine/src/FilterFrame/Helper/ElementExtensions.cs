/*
 * Walks up the Parent chain of filter elements to find the enclosing container, the root, and the
 * rule element, which is an element whose parent container sits directly under a root. The walks
 * in GetElement and GetLastElement stop at the first root or null, so they never return a root.
 * GetElement returns the first rule element it meets going upward, and GetLastElement returns the
 * last. GetElementIndex gives a position inside the parent container, and GetElementDepth gives
 * the nesting depth below the top-level container.
 */
using DataEdit.Engine.FilterFrame.Filters;
using DataEdit.Engine.FilterFrame.Filters.Interface;
using DataEdit.Engine.FilterFrame.Filters.Shared;

namespace DataEdit.Engine.FilterFrame.Helper;

public static class ElementExtensions
{

    public static IFilterContainer GetContainer(this IFilterElement ruleElement)
    {
        return ruleElement?.Parent as IFilterContainer;
    }

    public static IFilterElement GetElement(this IFilterElement ruleElement)
    {
        var element = ruleElement;
        while (element != null && !(element is IFilterRoot))
        {
            if (element.IsRuleElement() == true)
            {
                return element;
            }
            element = element.Parent;
        }
        return null;
    }

    public static IFilterElement GetLastElement(this IFilterElement ruleElement)
    {
        IFilterElement lastGood = null;
        var element = ruleElement;
        while (element != null && !(element is IFilterRoot))
        {
            if (element.IsRuleElement() == true)
            {
                // Keeps overwriting on each match, so the rule element nearest the root is the one
                // returned.
                lastGood = element;
            }
            element = element.Parent;
        }
        return lastGood;
    }

    public static IFilterRoot GetRootElement(this IFilterElement ruleElement)
    {
        var element = ruleElement;
        while (element != null)
        {
            if (element is IFilterRoot root)
            {
                return root;
            }
            element = element.Parent;
        }
        return null;
    }

    public static int? GetElementIndex(this IFilterElement ruleElement)
    {
        // Only Filter_Element instances get an index; any other implementation, or an element
        // without a container parent, yields null.
        var element = ruleElement as Filter_Element;
        var thisParent = element?.Parent as IFilterContainer;
        if (element != null && thisParent != null)
        {
            return thisParent.Filters.IndexOf(ele => ele == element);
        }
        return null;
    }

    /// <summary>
    /// Worked example: a leaf inside group G, where G sits in top container C under root R, scores
    /// 1 for moving to G and 1 for moving to C. The loop stops because C's parent is R, giving 2. A
    /// container itself starts at 1.
    /// </summary>
    public static int GetElementDepth(this IFilterElement ruleElement)
    {
        int d = 0;
        var element = ruleElement;
        if (element is IFilterContainer)
        {
            d++;
        }
        while (element != null && element?.Parent is not IFilterRoot)
        {
            d++;
            element = element.Parent;
        }
        return d;
    }

    public static bool IsRuleElement(this IFilterElement ruleElement)
    {
        // True only when the element is exactly two levels below a root, with a container in
        // between.
        return ruleElement?.Parent is IFilterContainer container && container.Parent is IFilterRoot;
    }

}
