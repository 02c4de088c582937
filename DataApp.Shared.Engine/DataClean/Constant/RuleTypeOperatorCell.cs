/*
 * Lists the cell rule kinds; members have no explicit values, so each takes its position from
 * zero, and inserting or reordering members renumbers those after them.
 */
namespace DataApp.Shared.Engine.DataClean.Constant
{
    /// <summary>The kinds of cell rule (RuleOperationCell_Base.RuleType).</summary>
    public enum RuleTypeOperatorCell
    {
        /// <summary>
        /// Value 0, also what an unset field of this type holds.
        /// </summary>
        OperatorCellTextAdd,
        OperatorCellTextAddExpression,
        OperatorCellTextAddRandom,
        OperatorCellTextPad,
        OperatorCellTextRemove,
        OperatorCellTextReplace,
        OperatorCellLookupTextReplace,
        OperatorCellTextReverse,
        OperatorCellTextFormat,
        OperatorCellSpaceAdd,
        OperatorCellSpaceRemove,
        OperatorCellNumberAdd,
        OperatorCellNumberRemove,
        OperatorCellNumberReplace,
        OperatorCellDateTimeAdd,
        OperatorCellDateTimeReplace,
        OperatorCellChangeCase,
        OperatorCellSplitName,
        OperatorCellSplitURL,
        OperatorCellHTMLEncode,
        OperatorCellHTMLExtract
    }
}
