namespace DataApp.Shared.Engine.Exchange.Stage
{
    /// <summary>
    /// The schema a source reads (its columns in file order).
    /// </summary>
    public class StageColumns : StageColumnCollection
    {
    }
}
