/*
 * Holds an ordered, change-notifying list of column references that belongs to one definition
 * element. It exposes the list through the container interface, so generic code can count, index,
 * insert, remove and move entries without knowing their type. Every add or remove first updates
 * the affected item's owner. The change is then reported to the root element of the definition
 * tree, if one is reachable, before the base class raises its own notification.
 */
using System.Xml.Serialization;
using WelmeLio.Core.Collections.List.Indexed;
using DataTools.Engine.Helper;
using WelmeLio.Core.Collections.Constant;
using DataTools.Engine.Operation.Interface;

namespace DataTools.Engine.Operation.Definition.Shared;

public class ColumnRefCollection : SyncableIndexedNotify<ColumnRef>, IOperationDefinitionContainer
{
    #region Fields

    /// <summary>
    /// The element this collection belongs to; it is reported as the parent and is used to find the
    /// root that receives change reports.
    /// </summary>
    private readonly IOperationDefinitionElement _ruleElement;

    #endregion Fields

    #region Constructors

    internal ColumnRefCollection(IOperationDefinitionElement ruleElement)
    {
        _ruleElement = ruleElement;
    }

    /// <summary>
    /// Each column reference of the second collection is copied into the new collection, in order.
    /// </summary>
    internal ColumnRefCollection(IOperationDefinitionElement ruleElement, ColumnRefCollection rowsCopy)
    {
        // Assigned before any item is added, because the change handler below dereferences it.
        _ruleElement = ruleElement;
        foreach (ColumnRef columnRef in rowsCopy)
        {
            // Each entry is a new ColumnRef built from the source one, so the two collections
            // never hold the same ColumnRef instance.
            Add(new ColumnRef(columnRef));
        }
    }

    #endregion Constructors

    #region IOperationDefinitionContainer Members

    IOperationDefinitionElement IOperationDefinitionElement.Parent => _ruleElement;

    int IOperationDefinitionContainer.Count => Count;

    IOperationDefinitionElement? IOperationDefinitionContainer.this[int index] => this[index];

    int IOperationDefinitionContainer.IndexOf(IOperationDefinitionElement? ruleBase)
    {
        // Null, or an element of another type, yields -1 without searching.
        return ruleBase is ColumnRef columnRef ? IndexOf(columnRef) : -1;
    }

    void IOperationDefinitionContainer.Insert(int index, IOperationDefinitionElement? ruleBase)
    {
        // Elements that are not ColumnRef are ignored without error.
        if (ruleBase is ColumnRef columnRef)
        {
            Insert(index, columnRef);
        }
    }

    void IOperationDefinitionContainer.RemoveAt(int index)
    {
        RemoveAt(index);
    }

    void IOperationDefinitionContainer.MoveItem(int index, int offset)
    {
        MoveItem(index, offset);
    }

    #endregion IOperationDefinitionContainer Members
    #region Override Members

    protected override void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex)
    {
        switch (changeAction)
        {
            case CollectionChangeAction.Add:
                // New items take this collection as their owner, and removed items lose their
                // owner.
                this[intIndex].SetOwner(this);
                break;

            case CollectionChangeAction.Remove:
                this[intIndex].SetOwner(null);
                break;

            case CollectionChangeAction.Update:
                break;
        }

        _ruleElement.GetRootElement()?.OnContainerChange(this, changeAction, intIndex);

        base.OnCollectionChanged(changeAction, intIndex);
    }

    protected override void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex, int intOtherIndex)
    {
        _ruleElement.GetRootElement()?.OnContainerChange(this, changeAction, intIndex, intOtherIndex);

        base.OnCollectionChanged(changeAction, intIndex, intOtherIndex);
    }
    #endregion Override Members
}
