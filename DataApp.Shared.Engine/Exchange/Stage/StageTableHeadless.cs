namespace DataApp.Shared.Engine.Exchange.Stage
{
    /// <summary>
    /// A row buffer over a schema it does not own: its Columns are the schema given, so its rows
    /// line up with that schema's columns.
    /// </summary>
    public class StageTableHeadless : StageTable
    {
        public StageTableHeadless(StageColumnCollection schema)
            : base(schema)
        {
        }
    }
}
