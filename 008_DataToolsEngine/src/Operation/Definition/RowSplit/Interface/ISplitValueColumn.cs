/*
 * Describes a column used to split rows, and which text part, case, offset and length to take from
 * its value.
 */
using DataApp.Shared.Engine.Exchange.Shaper.Constant;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataTools.Engine.Operation.Definition.RowSplit.Interface
{
    public interface ISplitValueColumn
    {
        IDataColumn Column { get; }
        GroupTextPart FieldPart { get; }
        GroupTextCase FieldCase { get; }
        int FieldOffset { get; }
        int FieldLength { get; }
    }
}
