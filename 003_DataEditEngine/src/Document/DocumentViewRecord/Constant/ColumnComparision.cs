/*
 * Text tests for selecting a column: exact, prefix, suffix, contains, wildcard or regular
 * expression.
 */
namespace DataEdit.Engine.Document.DocumentViewRecord.Constant
{ 
    public enum ColumnComparision
    {
        Equal,
        Start_With,
        End_With,
        Contain,
        Match_WildCard,
        Match_Regular_Expression
    }
}
