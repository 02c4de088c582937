/*
 * Defines one column entry for a value-based row split: which data column to read, which part of
 * its value to take, the case to apply, and an offset and length. Every setter stores through
 * SetAndNotifyChanging with the base class's before and after notifications. Column, FieldPart and
 * FieldLength also ask the root definition to recompute whether it can run, because CanExecute
 * depends on them. Clone goes through the private copy constructor, which copies the parent link
 * and all five settings.
 */
using System;
using System.Xml.Serialization;
using DataApp.Shared.Engine.Exchange.Shaper.Constant;
using DataTools.Engine.Helper;
using DataTools.Engine.Operation.Definition.RowSplit.Interface;
using DataTools.Engine.Operation.Definition.Shared;
using DataTools.Engine.Operation.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataTools.Engine.Operation.Definition.RowSplit.Model;

public class ColumnValue : OperationElement_Base, ISplitValueColumn
{
    private IDataColumn? _column;
    private GroupTextPart _fieldPart;
    private GroupTextCase _fieldCase;
    private int _fieldOffset;
    private int _fieldLength;

    public ColumnValue() { }

    public ColumnValue(IOperationDefinitionElement ruleElement) : base(ruleElement) { }

    private ColumnValue(ColumnValue ruleCopy) : base(ruleCopy)
    {
        _column = ruleCopy._column;
        _fieldPart = ruleCopy._fieldPart;
        _fieldCase = ruleCopy._fieldCase;
        _fieldOffset = ruleCopy._fieldOffset;
        _fieldLength = ruleCopy._fieldLength;
    }

    [XmlIgnore]
    public IDataColumn? Column
    {
        get => _column;
        set
        {
            if (this.SetAndNotifyChanging(ref _column, value, nameof(Column), NotifyBeforeChange, NotifyAfterChange))
            {
                // Runs only when the setter reports a change, so assigning the same column again
                // leaves the root's cached IsExecutable alone.
                this.GetRootElement()?.RefreshExecutable();
            }
        }
    }

    public GroupTextPart FieldPart
    {
        get => _fieldPart;
        set
        {
            if (this.SetAndNotifyChanging(ref _fieldPart, value, nameof(FieldPart), NotifyBeforeChange, NotifyAfterChange))
            {
                // EnableLengths is derived from FieldPart, so listeners are told it changed too.
                RaisePropertyChanged(nameof(EnableLengths));
                this.GetRootElement()?.RefreshExecutable();
            }
        }
    }

    public GroupTextCase FieldCase
    {
        get => _fieldCase;
        set => this.SetAndNotifyChanging(ref _fieldCase, value, nameof(FieldCase), NotifyBeforeChange, NotifyAfterChange);
    }

    public int FieldOffset
    {
        get => _fieldOffset;
        set
        {
            // Negative offsets are stored as zero, so setting -5 keeps 0.
            value = Math.Max(0, value);
            this.SetAndNotifyChanging(ref _fieldOffset, value, nameof(FieldOffset), NotifyBeforeChange, NotifyAfterChange);
        }
    }

    public int FieldLength
    {
        get => _fieldLength;
        set
        {
            // Negative lengths are stored as zero, which CanExecute then rejects for any part
            // other than Whole.
            value = Math.Max(0, value);
            if (this.SetAndNotifyChanging(ref _fieldLength, value, nameof(FieldLength), NotifyBeforeChange, NotifyAfterChange))
            {
                this.GetRootElement()?.RefreshExecutable();
            }
        }
    }

    public bool EnableLengths => _fieldPart != GroupTextPart.Whole;

    public override bool CanExecute()
    {
        if (_column == null) return false;

        // With Whole the length is ignored; with any other part a length of at least 1 is
        // required, while an offset of 0 is accepted.
        if (_fieldPart != GroupTextPart.Whole && _fieldLength <= 0) return false;
        return true;
    }

    public override object Clone()
    {
        return new ColumnValue(this);
    }
}
