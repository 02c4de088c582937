/*
 * Keeps an ordered, change-notifying list of file references owned by one definition element.
 * Generic container code can count, index, insert, remove and move them without knowing their
 * type. An add gives the new item this collection as owner, and a remove clears the owner. Each
 * change, including those that involve two indexes, is then passed to the definition's root
 * element, when one exists, before the base class notifies its own listeners.
 */
using WelmeLio.Core.Collections.List.Indexed;
using DataTools.Engine.Helper;
using DataTools.Engine.Operation.Interface;
using WelmeLio.Core.Collections.Constant;
using System.Xml.Serialization;

namespace DataTools.Engine.Operation.Definition.Shared;

public class FileReferenceCollection : SyncableIndexedNotify<FileReference>, IOperationDefinitionContainer
{
    #region Fields

    /// <summary>
    /// Returned as the parent and used to reach the root that receives change reports.
    /// </summary>
    private readonly IOperationDefinitionElement _ruleElement;

    #endregion Fields

    #region Constructors

    internal FileReferenceCollection(IOperationDefinitionElement ruleElement)
    {
        _ruleElement = ruleElement;
    }

    /// <summary>
    /// Each file reference of the second collection is copied into the new collection, in order.
    /// </summary>
    internal FileReferenceCollection(IOperationDefinitionElement ruleElement, FileReferenceCollection rowsCopy)
    {
        // Set before the copy loop, because the change handler reads it on each add.
        _ruleElement = ruleElement;
        foreach (FileReference fileReference in rowsCopy)
        {
            // Each source entry is duplicated through the copy constructor, which also copies its
            // custom delimiter rule.
            Add(new FileReference(fileReference));
        }
    }

    #endregion Constructors

    #region IOperationDefinitionContainer Members

    IOperationDefinitionElement IOperationDefinitionElement.Parent => _ruleElement;

    int IOperationDefinitionContainer.Count
    {
        get { return Count; }
    }

    IOperationDefinitionElement? IOperationDefinitionContainer.this[int index]
    {
        get { return this[index]; }
    }

    int IOperationDefinitionContainer.IndexOf(IOperationDefinitionElement? ruleBase)
    {
        // Null, or an element that is not a FileReference, gives -1.
        return ruleBase is FileReference fileReference ? IndexOf(fileReference) : -1;
    }

    void IOperationDefinitionContainer.Insert(int index, IOperationDefinitionElement? ruleBase)
    {
        // Any other element type is skipped without error.
        if (ruleBase is FileReference fileReference)
        {
            Insert(index, fileReference);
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
                this[intIndex].SetOwner(this);
                break;
            case CollectionChangeAction.Remove:
                this[intIndex].SetOwner(null);
                break;
            case CollectionChangeAction.Update:
                break;
        }

        // The null-conditional call skips the report when no root element can be found.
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
