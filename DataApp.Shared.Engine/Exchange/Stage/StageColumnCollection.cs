using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataApp.Shared.Engine.Exchange.Stage
{
    /// <summary>
    /// The columns of a staged table: what a source's schema, a cleaner's output and a target's
    /// input are described with.
    /// </summary>
    public class StageColumnCollection : DataColumnCollection<DataColumn>
    {
    }
}
