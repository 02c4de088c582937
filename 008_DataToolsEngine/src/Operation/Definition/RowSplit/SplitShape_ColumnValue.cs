/*
 * Defines a split shape that divides output by column values, using a ColumnValueCollection whose
 * owner is this shape. It can run only when at least one entry exists and every entry can run. It
 * passes the collection to TargetNamer_ColumnValue.
 */
using System.Linq;
using System.Xml.Serialization;
using DataTools.Engine.Operation.Definition.RowSplit.Model;
using DataTools.Engine.Operation.Executor.Interface;
using DataTools.Engine.Operation.Executor.RowSplit;

namespace DataTools.Engine.Operation.Definition.RowSplit;

public class SplitShape_ColumnValue : SplitShape_Base
{
    private readonly ColumnValueCollection _columnValues;

    public SplitShape_ColumnValue()
    {
        _columnValues = new(this);
    }

    private SplitShape_ColumnValue(SplitShape_ColumnValue ruleCopy) : base(ruleCopy)
    {
        // The copy's collection is owned by the copy and holds clones of the source entries.
        _columnValues = new(this, ruleCopy.ColumnValues);
    }

    [XmlIgnore]
    public override string TypeName => "Split Output on Column Value";

    public ColumnValueCollection ColumnValues => _columnValues;

    public override bool CanExecute()
    {
        if (_columnValues.Count == 0) return false;
        // One incomplete entry, such as one with no column chosen, makes the whole shape unable to
        // run.
        if (_columnValues.Any(cv => !cv.CanExecute())) return false;

        return true;
    }

    public override object Clone()
    {
        return new SplitShape_ColumnValue(this);
    }

    internal override ITargetNamer CreateNamer()
    {
        return new TargetNamer_ColumnValue(_columnValues);
    }
}
