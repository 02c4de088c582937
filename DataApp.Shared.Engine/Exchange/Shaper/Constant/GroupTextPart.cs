namespace DataApp.Shared.Engine.Exchange.Shaper.Constant
{
    /// <summary>
    /// Which part of a column's text names a target group: all of it (Whole, also named AsIs), or
    /// FieldLength characters counted from the start or from the end (after skipping FieldOffset
    /// characters).
    /// </summary>
    public enum GroupTextPart
    {
        Whole,
        FromStart,
        FromEnd,
        AsIs = Whole
    }
}
