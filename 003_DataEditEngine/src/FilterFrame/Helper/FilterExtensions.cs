/*
 * Turns a filter tree into a one-line readable description, such as "Name" ![-] 'ab' AND "Qty" >
 * {5}. MakeDescription hands the root to _AddChildren as a group. _AddChildren picks a formatter
 * by the exact runtime type from a static table filled in the static constructor. Groups recurse
 * inside parentheses, and siblings are joined by AND or OR according to the group's Match. Each
 * rule formatter builds its text from shared parts: a quoted column name, an optional "!"
 * negation, a comparison symbol, and an operand. _AddSpace keeps single spacing between these
 * parts.
 */
using DataEdit.Engine.FilterFrame.Constant;
using DataEdit.Engine.FilterFrame.Filters;
using DataEdit.Engine.FilterFrame.Filters.Shared;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using System;
using System.Collections.Generic;
using System.Text;

namespace DataEdit.Engine.FilterFrame.Helper;

public static class FilterExtensions
{

    public static string MakeDescription(this Filter_Root filterRoot)
    {
        if (filterRoot == null)
        {
            return string.Empty;
        }
        //==
        var bld = new StringBuilder();
        if (filterRoot.Filters.Count > 0)
        {
            _AddChildren(bld, filterRoot);
        }
        // Covers both a root without filters and one whose groups were all empty, since empty
        // groups write nothing.
        if (bld.Length == 0)
        {
            bld.Append("Empty - no filter");
        }
        return bld.ToString();
    }

    // ** Tasks

    private static readonly Dictionary<Type, Action<StringBuilder, Filter_Element>> _dictFormaters;

    static FilterExtensions()
    {
        _dictFormaters = new Dictionary<Type, Action<StringBuilder, Filter_Element>>();
        _dictFormaters.Add(typeof(Filter_Group), _AddGroup);
        _dictFormaters.Add(typeof(Filter_Text_Compare), _AddTextComp);
        _dictFormaters.Add(typeof(Filter_Value_Compare), _AddValueComp);
        _dictFormaters.Add(typeof(Filter_Column_Compare), _AddColumnComp);
        _dictFormaters.Add(typeof(Filter_Value_Length), _AddValueLength);
        _dictFormaters.Add(typeof(Filter_Value_Type), _AddValueType);
    }

    private static void _AddChildren(StringBuilder stringBuilder, Filter_Group filterGroup)
    {
        // Each child is formatted into this separate buffer first, so an empty child can be
        // detected and skipped without leaving a dangling joiner.
        var bldChild = new StringBuilder();
        for (int i = 0; i < filterGroup.Filters.Count; i++)
        {
            var filter = filterGroup.Filters[i];
            if (_dictFormaters.TryGetValue(filter.GetType(), out var action))
            {
                action(bldChild, filter);
            }
            else
            {
                bldChild.Append("#MISSING#");
            }
            if (bldChild.Length > 0)
            {
                // The joiner is written only for a child after the first that produced text.
                // Example: two rules under Match All give A AND B. A GroupMatch value other than
                // All or Any writes no joiner.
                if (i > 0)
                {
                    switch (filterGroup.Match)
                    {
                        case GroupMatch.All:
                            stringBuilder.Append(" AND ");
                            break;
                        case GroupMatch.Any:
                            stringBuilder.Append(" OR ");
                            break;
                    }
                }
                stringBuilder.Append(bldChild);
                // Clears the buffer so the next child starts empty.
                bldChild.Length = 0;
            }
        }
    }

    private static void _AddGroup(StringBuilder stringBuilder, Filter_Element filterElement)
    {
        var filter = filterElement as Filter_Group;
        // An empty group writes nothing, which makes the parent's _AddChildren skip it entirely.
        if (filter.Filters.Count == 0)
        {
            return;
        }
        stringBuilder.Append("(");
        _AddChildren(stringBuilder, filter);
        stringBuilder.Append(")");
    }

    private static void _AddTextComp(StringBuilder stringBuilder, Filter_Element filterElement)
    {
        var filter = filterElement as Filter_Text_Compare;
        _AddColumnName(stringBuilder, filter);
        _AddSpace(stringBuilder);
        _AddOrientation(stringBuilder, filter.Match);
        _AddCompare(stringBuilder, filter.Comparison);
        _AddSpace(stringBuilder);
        // Example: column Name, Match DoesNot, Comparison Contain and value ab produce "Name" ![-]
        // 'ab'.
        _AddText(stringBuilder, filter.CompareValue);
    }

    private static void _AddValueComp(StringBuilder stringBuilder, Filter_Element filterElement)
    {
        var filter = filterElement as Filter_Value_Compare;
        _AddColumnName(stringBuilder, filter);
        _AddSpace(stringBuilder);
        _AddOrientation(stringBuilder, filter.Match);
        _AddCompare(stringBuilder, filter.Comparison);
        _AddSpace(stringBuilder);
        _AddValue(stringBuilder, filter.CompareValue);
    }

    private static void _AddColumnComp(StringBuilder stringBuilder, Filter_Element filterElement)
    {
        var filter = filterElement as Filter_Column_Compare;
        _AddColumnName(stringBuilder, filter);
        _AddSpace(stringBuilder);
        _AddOrientation(stringBuilder, filter.Match);
        _AddCompare(stringBuilder, filter.Comparison);
        _AddSpace(stringBuilder);
        _AddColumnValueName(stringBuilder, filter);
    }

    private static void _AddValueLength(StringBuilder stringBuilder, Filter_Element filterElement)
    {
        var filter = filterElement as Filter_Value_Length;
        _AddColumnName(stringBuilder, filter);
        _AddSpace(stringBuilder);
        // Inserts the word length so the comparison reads as applying to the value's length.
        // Example: "Code" length <= {5}.
        stringBuilder.Append("length");
        _AddSpace(stringBuilder);
        _AddOrientation(stringBuilder, filter.Match);
        _AddCompare(stringBuilder, filter.Comparison);
        _AddSpace(stringBuilder);
        _AddValue(stringBuilder, filter.CompareValue);
    }

    private static void _AddValueType(StringBuilder stringBuilder, Filter_Element filterElement)
    {
        var filter = filterElement as Filter_Value_Type;
        _AddColumnName(stringBuilder, filter);
        _AddSpace(stringBuilder);
        // Any Match other than Is is written as "is not".
        if (filter.Match == ElementMatchValue.Is)
        {
            stringBuilder.Append("is");
        }
        else
        {
            stringBuilder.Append("is not");
        }
        _AddSpace(stringBuilder);
        _AddType(stringBuilder, filter.FilterType);
    }

    // ** Format Parts

    private static void _AddColumnName(StringBuilder stringBuilder, Filter_Column_Base filterBase)
    {
        stringBuilder.Append("\"");
        stringBuilder.Append(filterBase.ColumnName);
        stringBuilder.Append("\"");
    }
    private static void _AddColumnValueName(StringBuilder stringBuilder, Filter_Column_Compare filterBase)
    {
        stringBuilder.Append("\"");
        stringBuilder.Append(filterBase.ColumnValueName);
        stringBuilder.Append("\"");
    }

    private static void _AddOrientation(StringBuilder stringBuilder, ElementMatchText elementMatchText)
    {
        // Negation is a "!" placed directly in front of the comparison symbol, for example !=. A
        // positive match writes nothing.
        if (elementMatchText == ElementMatchText.DoesNot)
        {
            stringBuilder.Append("!");
        }
    }
    private static void _AddOrientation(StringBuilder stringBuilder, ElementMatchValue elementMatchValue)
    {
        if (elementMatchValue == ElementMatchValue.IsNot)
        {
            stringBuilder.Append("!");
        }
    }

    private static void _AddCompare(StringBuilder stringBuilder, ComparisonText comparisonText)
    {
        // A ComparisonText value not listed here appends nothing, and the description then has no
        // operator.
        switch (comparisonText)
        {
            case ComparisonText.Equal:
                stringBuilder.Append("=");
                break;
            case ComparisonText.Start_With:
                stringBuilder.Append("[-");
                break;
            case ComparisonText.End_With:
                stringBuilder.Append("-]");
                break;
            case ComparisonText.Contain:
                stringBuilder.Append("[-]");
                break;
            case ComparisonText.Match_WildCard:
                stringBuilder.Append("*=");
                break;
            case ComparisonText.Match_Regular_Expression:
                stringBuilder.Append("g=");
                break;
        }
    }
    private static void _AddCompare(StringBuilder stringBuilder, ComparisonValue comparisonValue)
    {
        switch (comparisonValue)
        {
            case ComparisonValue.Equal:
                stringBuilder.Append("=");
                break;
            case ComparisonValue.Less_than:
                stringBuilder.Append("<");
                break;
            case ComparisonValue.Less_than_or_Equal:
                stringBuilder.Append("<=");
                break;
            case ComparisonValue.Greater_than:
                stringBuilder.Append(">");
                break;
            case ComparisonValue.Greater_than_or_Equal:
                stringBuilder.Append(">=");
                break;
        }
    }

    private static void _AddText(StringBuilder stringBuilder, string value)
    {
        // Null and empty both show as the bare word Empty without quotes, so they cannot be
        // confused with a quoted literal.
        if (string.IsNullOrEmpty(value))
        {
            stringBuilder.Append("Empty");
            return;
        }
        stringBuilder.Append("'");
        stringBuilder.Append(value);
        stringBuilder.Append("'");
    }
    private static void _AddValue(StringBuilder stringBuilder, string value)
    {
        // Null or empty values show as Nothing; other values are wrapped in braces to set them
        // apart from quoted text.
        if (string.IsNullOrEmpty(value))
        {
            stringBuilder.Append("Nothing");
            return;
        }
        stringBuilder.Append("{");
        stringBuilder.Append(value);
        stringBuilder.Append("}");
    }
    private static void _AddType(StringBuilder stringBuilder, TextType textType)
    {
        // A TextType not listed here appends nothing after "is" or "is not".
        switch (textType)
        {
            case TextType.String:
                stringBuilder.Append("Text");
                break;
            case TextType.Time:
                stringBuilder.Append("Time");
                break;
            case TextType.Date:
                stringBuilder.Append("Date");
                break;
            case TextType.DateTime:
                stringBuilder.Append("Date/Time");
                break;
            case TextType.Number:
                stringBuilder.Append("Number");
                break;
            case TextType.NumberReal:
                stringBuilder.Append("Decimal");
                break;
            case TextType.BooleanLogic:
                stringBuilder.Append("Boolean");
                break;
        }
    }
    private static void _AddSpace(StringBuilder stringBuilder)
    {
        // Appends a space unless the builder is empty or already ends in whitespace. This prevents
        // a leading space and doubled spaces when a part added nothing.
        int i = stringBuilder.Length - 1;
        if (i < 0)
        {
            return;
        }
        if (Char.IsWhiteSpace(stringBuilder[i]) == true)
        {
            return;
        }
        stringBuilder.Append(" ");
    }

}
