// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant
{
    /// <summary>
    /// The type a column's text is read as. Several names stand for one type (the callers use
    /// both spellings), so they share a value.
    /// </summary>
    public enum TextType
    {
        None = 0,
        NotSet = None,
        Generic = None,
        Object = None,
        Text = 1,
        String = Text,
        TEXT = Text,
        Actual = Text,
        Integer = 2,
        Int64 = Integer,
        Number = Integer,
        NumberInt = Integer,
        Long = Integer,
        Double = 3,
        NumberReal = Double,
        Percentage = 4,
        Currency = 5,
        Decimal = Currency,
        Date = 6,
        Time = 7,
        DateTime = 8,
        Date_and_Time = DateTime,
        Boolean = 9,
        BooleanLogic = Boolean,
        Logical = Boolean,
        Month_and_Year = 10,
        Text_Length = 11,
        Text_unknown = 12,
    }
}
