/*
 * Holds the ColumnValue entries of a split shape as an indexed, notifying list that also acts as a
 * definition container for its owning element. The container interface is implemented explicitly,
 * and each member maps onto the base list. Ownership is kept in step with membership: added or
 * reset items get this collection as their owner, and removed or cleared items lose it. Every
 * change is then passed to the root definition before the base class raises its own notification.
 */
using System;
using System.Xml.Serialization;
using DataTools.Engine.Helper;
using DataTools.Engine.Operation.Interface;
using WelmeLio.Core.Collections.Constant;
using WelmeLio.Core.Collections.List.Indexed;

namespace DataTools.Engine.Operation.Definition.RowSplit.Model;

public class ColumnValueCollection : SyncableIndexedNotify<ColumnValue>, IOperationDefinitionContainer
{
    #region Fields

    /// <summary>
    /// The owning element, which is the collection's Parent and the starting point for finding the
    /// root definition.
    /// </summary>
    private readonly IOperationDefinitionElement _ruleElement;
    #endregion //Fields

    #region Constructors

    internal ColumnValueCollection(IOperationDefinitionElement ruleElement)
    {
        _ruleElement = ruleElement;
    }
    internal ColumnValueCollection(IOperationDefinitionElement ruleElement, ColumnValueCollection columnsCopy)
    {
        _ruleElement = ruleElement;

        // Each entry is cloned, so the copy and the source share no ColumnValue instances.
        foreach (var col in columnsCopy)
        {
            base.Add((ColumnValue)col.Clone());
        }

        // Resets the base list's change count once the copying Add calls have run.
        base.ChangeCountReset();
    }
    #endregion //Constructors

    #region IOperationDefinitionContainer Methods

    IOperationDefinitionElement? IOperationDefinitionElement.Parent => _ruleElement;
    int IOperationDefinitionContainer.Count => base.Count;
    IOperationDefinitionElement IOperationDefinitionContainer.this[int index] => base[index];
    int IOperationDefinitionContainer.IndexOf(IOperationDefinitionElement ruleBase)
    {
        // Any element that is not a ColumnValue is reported as absent (-1).
        if (ruleBase is ColumnValue col)
            return base.IndexOf(col);
        return -1;
    }

    void IOperationDefinitionContainer.Insert(int index, IOperationDefinitionElement ruleBase)
    {
        // Any element that is not a ColumnValue is ignored without an error.
        if (ruleBase is ColumnValue col)
            base.Insert(index, col);
    }

    void IOperationDefinitionContainer.RemoveAt(int index)
    {
        base.RemoveAt(index);
    }

    void IOperationDefinitionContainer.MoveItem(int index, int offset)
    {
        base.MoveItem(index, offset);
    }
    #endregion //IOperationDefinitionContainer Methods

    #region SyncableModel Overrides

    protected override void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex)
    {
        switch (changeAction)
        {
            case CollectionChangeAction.Add:
                // Makes the new item's Parent this collection, so its change notifications reach
                // the root through it.
                base[intIndex].SetOwner(this);
                break;
            case CollectionChangeAction.Remove:
                base[intIndex].SetOwner(null!);
                break;
            case CollectionChangeAction.Clear:
                for (var i = 0; i < base.Count; i++)
                {
                    base[i].SetOwner(null!);
                }

                break;
            // After a reset, every current item is given this collection as its owner again.
            case CollectionChangeAction.ResetAll:
                for (var i = 0; i < base.Count; i++)
                {
                    base[i].SetOwner(this);
                }

                break;
        }
        // Reports to the root first, which raises its own change event and clears the cached
        // IsExecutable, and only then calls base listeners.
        _ruleElement.GetRootElement()?.OnContainerChange(this, changeAction, intIndex);
        base.OnCollectionChanged(changeAction, intIndex);
    }

    protected override void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex, int intOtherIndex)
    {
        _ruleElement.GetRootElement()?.OnContainerChange(this, changeAction, intIndex, intOtherIndex);
        base.OnCollectionChanged(changeAction, intIndex, intOtherIndex);
    }
    #endregion //SyncableModel Overrides
}
