/*
 * Defines a split shape that cuts output into blocks of a fixed row count, 1000 by default, and
 * passes that count to TargetNamer_RowCount.
 */
using System.Xml.Serialization;
using DataTools.Engine.Operation.Executor.Interface;
using DataTools.Engine.Operation.Executor.RowSplit;

namespace DataTools.Engine.Operation.Definition.RowSplit;

public class SplitShape_RowCount : SplitShape_Base
{
    private int _rowsPerBlock;

    public SplitShape_RowCount()
    {
        _rowsPerBlock = 1000;
    }

    private SplitShape_RowCount(SplitShape_RowCount ruleCopy) : base(ruleCopy)
    {
        _rowsPerBlock = ruleCopy._rowsPerBlock;
    }

    [XmlIgnore]
    public override string TypeName => "Split Output on Row Count";

    public int RowsPerBlock
    {
        get => _rowsPerBlock;
        // The value is stored as given, with no clamping and no executable refresh, and CanExecute
        // does not look at it.
        set => this.SetAndNotifyChanging(ref _rowsPerBlock, value, nameof(RowsPerBlock), NotifyBeforeChange, NotifyAfterChange);
    }

    public override bool CanExecute()
    {
        return true;
    }

    public override object Clone()
    {
        return new SplitShape_RowCount(this);
    }

    internal override ITargetNamer CreateNamer()
    {
        return new TargetNamer_RowCount { RowsPerBlock = _rowsPerBlock };
    }
}
