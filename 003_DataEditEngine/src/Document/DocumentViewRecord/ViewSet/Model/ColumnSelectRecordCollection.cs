using System;
using WelmeLio.Core.Collections.Constant;
using WelmeLio.Core.Collections.List.Indexed;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataEdit.Engine.Document.DocumentViewRecord.ViewSet.Model
{
  /// <summary>
  /// Holds the selected-column records and keeps each record's owner link in step with its
  /// membership.
  /// </summary>
  public class ColumnSelectRecordCollection : SyncableIndexed<ColumnSelectRecord>
  {
    /// <summary>
    /// Finds ColumnSelectRecord using specified <see cref="Func{ColumnSelectRecord,Boolean}" /> delegate.
    /// </summary>
    /// <param name="funcMatch">The function used to evaluate each column record item.</param>
    /// <returns>Returns the next ColumnSelectRecord that evaluates true when passed to the Func; otherwise, null reference.</returns>
    public ColumnSelectRecord FindItem(Func<ColumnSelectRecord, bool> funcMatch)
    {
      foreach (ColumnSelectRecord column in this)
      {
        if (funcMatch(column))
        {
          return column;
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
          // Inserted records are owned by this collection; removed ones drop their owner.
          this[intIndex].SetOwner(this);
          break;
        case CollectionChangeAction.Remove:
          this[intIndex].SetOwner(null);
          break;
        // The items are still present, so each one can drop its owner.
        case CollectionChangeAction.Clear:
          foreach (ColumnSelectRecord item in this)
          {
            item.SetOwner(null);
          }

          break;
        // A wholesale set, such as filling the list on load, gives every item this collection as
        // owner.
        case CollectionChangeAction.SetItems:
          foreach (ColumnSelectRecord item in this)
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
    /// Each record is matched independently; a failed match leaves that record without a column but
    /// keeps it in the list.
    /// </summary>
    internal void ResolveColumns(IColumnCollection columns)
    {
      foreach (ColumnSelectRecord item in this)
      {
        // The success flag is ignored, so unmatched records are neither reported nor removed.
        _ = item.ResolveColumn(columns);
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
