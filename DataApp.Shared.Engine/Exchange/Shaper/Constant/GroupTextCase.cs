namespace DataApp.Shared.Engine.Exchange.Shaper.Constant
{
    /// <summary>
    /// The case a column's text takes before it names a target group.
    /// </summary>
    public enum GroupTextCase
    {
        AsIs,
        Lower,
        Upper
    }
}
