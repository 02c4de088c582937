/*
 * Wraps a data column so an operation definition can refer to it. The ordinal, ID and name are
 * read from the wrapped column each time they are asked for, not stored here.
 */
using System;
using WelmeLio.Core.Extensions;
using WelmeLio.Core.TextTable.Storage.Shared;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using System.Xml.Serialization;

namespace DataTools.Engine.Operation.Definition.Shared;

public class ColumnRef : OperationElement_Base
{
    #region Fields
    private readonly IDataColumn _column;
    #endregion Fields
    #region Constructors

    public ColumnRef(IDataColumn column)
    {
        // A null column is rejected at once, because every property below dereferences it.
        if (column is null)
        {
            throw new ArgumentNullException();
        }
        _column = column;
    }

    /// <summary>
    /// The copy points at the same column object as the source, so both references follow later
    /// changes to that column.
    /// </summary>
    internal ColumnRef(ColumnRef ruleCopy)
    {
        _column = ruleCopy.Column;
    }
    #endregion Constructors

    #region Properties

    [XmlIgnore]    private IDataColumn Column => _column;
    public int Index => _column.Ordinal;
    public uint ID => _column.ID;
    public string Name => _column.Name;
    #endregion Properties
    #region Methods

    public override bool CanExecute()
    {
        return _column is not null;
    }

    public override object Clone()
    {
        return new ColumnRef(this);
    }
    #endregion Methods
}
