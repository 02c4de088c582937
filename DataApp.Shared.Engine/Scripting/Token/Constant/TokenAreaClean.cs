namespace DataApp.Shared.Engine.Scripting.Token.Constant
{
    /// <summary>Where token templates are filled while cleaning (which token sources they see).</summary>
    public enum TokenAreaClean
    {
        /// <summary>A rule working on a cell: "Column" and "Row".</summary>
        Rule
    }
}
