using System;
using DataEdit.Engine.Document.DocumentViewRecord.ViewSet.Model;
using WelmeLio.Core.Collections.Constant;
using WelmeLio.Core.Collections.List.Indexed;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataEdit.Engine.Document.DocumentViewRecord.ViewSet
{
  /// <summary>
  /// Stores saved view settings records and keeps each record's owner link in step with its
  /// membership.
  /// </summary>
  public class ViewSetRecordCollection : SyncableIndexed<ViewSetRecordShared>
  {
    /// <summary>
    /// Finds ViewSetRecordShared using specified <see cref="Func{ViewSetRecordShared,Boolean}" /> delegate.
    /// </summary>
    /// <param name="funcMatch">The function used to evaluate each view set record.</param>
    /// <returns>Returns the next ViewSetRecordShared that evaluates true when passed to the Func; otherwise, null reference.</returns>
    public ViewSetRecordShared FindItem(Func<ViewSetRecordShared, bool> funcMatch)
    {
      foreach (ViewSetRecordShared view in this)
      {
        if (funcMatch(view))
        {
          return view;
        }
      }

      return null;
    }

    /// <summary>
    /// Performs clean up and event raising when the collection changes.
    /// </summary>
    /// <param name="changeAction"> The change state of the collection. </param>
    /// <param name="intIndex"> The index the action concerns. </param>
    protected override void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex)
    {
      switch (changeAction)
      {
        case CollectionChangeAction.Insert:
          // Records are never null here; unlike the view list, every item takes an owner.
          this[intIndex].SetOwner(this);
          break;
        case CollectionChangeAction.Remove:
          this[intIndex].SetOwner(null);
          break;
        // Items are still present at this point, so each one can drop its owner.
        case CollectionChangeAction.Clear:
          foreach (ViewSetRecordShared item in this)
          {
            item.SetOwner(null);
          }

          break;
        // A wholesale set assigns this collection as owner of every new item.
        case CollectionChangeAction.SetItems:
          foreach (ViewSetRecordShared item in this)
          {
            item.SetOwner(this);
          }

          break;
      }

      base.OnCollectionChanged(changeAction, intIndex);
    }

    /// <summary>
    /// Performs clean up and event raising when the collection changes.
    /// </summary>
    /// <param name="changeAction"> The change state of the collection. </param>
    /// <param name="intIndex"> The index the action concerns. </param>
    /// <param name="intOtherIndex"> The index the action concerns. </param>
    protected override void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex, int intOtherIndex)
    {
      base.OnCollectionChanged(changeAction, intIndex, intOtherIndex);
    }

    /// <summary>
    /// Called when data loads so every saved record can match its stored column names against the
    /// actual columns.
    /// </summary>
    internal void ResolveColumns(IColumnCollection columns)
    {
      foreach (ViewSetRecordShared item in this)
      {
        item.ResolveColumns(columns);
      }
    }

    /// <summary>
    /// Returns the change count from before the reset.
    /// </summary>
    internal int ResetChanges()
    {
      return ChangeCountReset();
    }
  }
}
