using System;
using System.Linq;
using DataEdit.Engine.Document.Interface;
using WelmeLio.Core.Collections.Constant;
using WelmeLio.Core.Collections.List.Indexed;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataEdit.Engine.Document.DocumentView
{
  /// <summary>
  /// Holds a document's open views and keeps the document's main view at index 0 whenever items are
  /// replaced or set wholesale.
  /// </summary>
  public class DocumentViewCollection : SyncableIndexedNotify<IDataView>
  {
    private readonly DataDocument _documentOwner;

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentViewCollection"/> class.
    /// </summary>
    /// <param name="documentOwner"> The document reference. </param>
    internal DocumentViewCollection(DataDocument documentOwner)
    {
      _documentOwner = documentOwner;
    }

    /// <summary>
    /// Gets the Document the collection belongs to.
    /// </summary>
    public DataDocument Document => _documentOwner;

    /// <summary>
    /// Finds the views TextView.
    /// </summary>
    /// <returns> The found view. </returns>
    public IDataView FindDefault()
    {
      // Returns the first view whose underlying data view is a ViewTable, or null when none is.
      return this.FirstOrDefault(docView => docView.DataView is ViewTable);
    }

    /// <summary>
    /// Finds the view with the specified unique identifier.
    /// </summary>
    /// <param name="itemID"> The view unique identifier id. </param>
    /// <returns> The view reference; or null. </returns>
    public IDataView FindByID(Guid itemID)
    {
      return this.FirstOrDefault(item => item.ID == itemID);
    }

    /// <summary>
    /// Finds the index of the view with the specified unique identifier.
    /// </summary>
    /// <param name="itemID"> The view unique identifier id. </param>
    /// <returns> The index of the view item. </returns>
    public int FindIndexByID(Guid itemID)
    {
      // Matches by ID, so the result does not depend on reference identity of the view objects.
      return IndexOf(item => item.ID == itemID);
    }

    /// <summary>
    /// Finds view using specified <see cref="Func{View,Boolean}" /> delegate.
    /// </summary>
    /// <param name="funcMatch">The function used to evaluate each view.</param>
    /// <returns>Returns the next view that evaluates true when passed to the Func; otherwise, null reference.</returns>
    public IDataView FindItem(Func<IDataView, bool> funcMatch)
    {
      foreach (IDataView view in this)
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
        // Ownership is set only on views that implement IDataViewInt; other views are stored
        // without an owner link.
        case CollectionChangeAction.Insert:
          (this[intIndex] as IDataViewInt)?.SetOwner(this);
          break;
        case CollectionChangeAction.Remove:
          (this[intIndex] as IDataViewInt)?.SetOwner(null);
          break;
        // A replace can put another view at index 0, so the main view is restored to the front
        // afterwards.
        case CollectionChangeAction.Replace:
          CheckMainView();
          break;
        // Owners are cleared while the items are still enumerable here.
        case CollectionChangeAction.Clear:
          foreach (IDataView item in this)
          {
            (item as IDataViewInt)?.SetOwner(null);
          }

          break;
        case CollectionChangeAction.SetItems:
          foreach (IDataView item in this)
          {
            (item as IDataViewInt)?.SetOwner(this);
          }

          // After a wholesale set the main view may be absent or out of place; it is moved or
          // added to index 0.
          CheckMainView();
          break;
      }

      // Owner links are updated before the base raises the change, so handlers see consistent
      // owners.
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

    internal int ResetChanges()
    {
      return ChangeCountReset();
    }

    private void CheckMainView()
    {
      // Removing and reinserting the main view fires Remove and Insert, which reset and then
      // restore its owner.
      if ((Count == 0) || !ReferenceEquals(this[0], _documentOwner.MainView))
      {
        // The result is ignored because the main view may not be in the list yet.
        _ = Remove(_documentOwner.MainView);
        Insert(0, _documentOwner.MainView);
      }
    }
  }
}
