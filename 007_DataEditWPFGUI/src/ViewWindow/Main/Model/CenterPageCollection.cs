/*
 * Holds the ordered pages of the main window's center area and reports each change through
 * INotifyCollectionChanged as per-item Add, Remove and Move events, with a Count property change
 * after each public or internal mutator except MovePage. Pages that are not IPageData act as start
 * pages. Adding or inserting first removes and disposes them, and each removal call refills an
 * emptied list with one page from the factory given to the constructor. The _checkingStart flag
 * keeps these two steps from re-entering each other. Removal disposes the page, except through
 * Detach.
 */
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using WelmeLio.Core.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace DataEdit.WPFGUI.ViewWindow.Main.Model
{
	public class CenterPageCollection : NotificationObject, INotifyCollectionChanged, IReadOnlyList<IPage>
	{
		private readonly List<IPage> _lstItems;
		private readonly bool _lockStart;
		private readonly Func<IPage> _createStartPage;
		/// <summary>
		/// Set while start pages are being cleared or a start page is being added, so the RemoveAll
		/// inside _RemoveStart does not refill the list it is emptying.
		/// </summary>
		private bool _checkingStart;
		/// <summary>
		/// Incremented by every OnCollectionChanged overload, whether or not a handler is attached,
		/// so moves count as well as adds and removes.
		/// </summary>
		private int _intChangeCount;

		public int Count
		{
			get
			{
				return _lstItems.Count;
			}
		}

		public int ChangeCount
		{
			get
			{
				return _intChangeCount;
			}
		}

		public IPage this[int index]
		{
			get
			{
				return _lstItems[index];
			}
		}

		/// <summary>
		/// No start page is added here; the list stays empty until a removal call runs _CheckStart.
		/// </summary>
		public CenterPageCollection(Func<IPage> createStartPage)
		{
			_lstItems = new List<IPage>();
			_createStartPage = createStartPage;
		}

		public IEnumerator<IPage> GetEnumerator()
		{
			return _lstItems.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _lstItems.GetEnumerator();
		}

		#region Pages

		/// <summary>
		/// Start pages are cleared first, so the returned index counts only the remaining pages:
		/// with [Start], Add(P) removes Start and returns 0.
		/// </summary>
		public int Add(IPage documentPage)
		{
			_RemoveStart();
			var intIndex = _Add(documentPage);
			RaisePropertyChanged(nameof(Count));
			return intIndex;
		}

		/// <summary>
		/// The index is applied after start pages are removed, so it counts only the pages that
		/// remain.
		/// </summary>
		public int Insert(int index, IPage documentPage)
		{
			_RemoveStart();
			_Insert(index, documentPage);
			RaisePropertyChanged(nameof(Count));
			return index;
		}

		public bool Remove(IPage documentPage)
		{
			var intIndex = _lstItems.IndexOf(documentPage);

			if (intIndex != -1)
			{
				_RemoveAt(intIndex, true);
				_CheckStart();
				RaisePropertyChanged(nameof(Count));
				return true;
			}

			return false;
		}

		internal void RemoveAt(int index)
		{
			_RemoveAt(index, true);
			_CheckStart();
			RaisePropertyChanged(nameof(Count));
		}

		/// <summary>
		/// The index only advances when a page is kept, because removing at intIndex shifts the
		/// next page into that slot; each removed page is disposed.
		/// </summary>
		internal void RemoveAll(Func<IPage, bool> funcFilter)
		{
			int intIndex = 0;

			while (intIndex < _lstItems.Count)
			{				
				IPage tPage = _lstItems[intIndex];

				if (funcFilter.Invoke(tPage))
				{
					_RemoveAt(intIndex, true);
				}
				else
				{
					intIndex++; ;
				}
			}

			_CheckStart();
			RaisePropertyChanged(nameof(Count));
		}

		/// <summary>
		/// Works like the overload above, but pages that are not TPage are always kept.
		/// </summary>
		internal void RemoveAll<TPage>(Func<TPage, bool> funcFilter) where TPage : class, IPage
		{
			int intIndex = 0;

			while (intIndex < _lstItems.Count)
			{
				TPage tPage = _lstItems[intIndex] as TPage;

				if (tPage != null && funcFilter.Invoke(tPage))
				{
					_RemoveAt(intIndex, true);
				}
				else
				{
					intIndex++; ;
				}
			}

			_CheckStart();
			RaisePropertyChanged(nameof(Count));
		}

		/// <summary>
		/// Raises only a Move event; Count does not change, so no property change follows.
		/// </summary>
		public int MovePage(int indexFrom, int indexTo)
		{
			return _Move(indexFrom, indexTo);
		}

		/// <summary>
		/// Works like Remove but leaves the page undisposed, so the caller keeps ownership of it;
		/// an emptied list still gets a start page.
		/// </summary>
		public bool Detach(IPage documentPage)
		{
			var intIndex = _lstItems.IndexOf(documentPage);

			if (intIndex != -1)
			{
				_RemoveAt(intIndex, false);
				_CheckStart();
				RaisePropertyChanged(nameof(Count));
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the first IPageData whose DataDocument FileName equals fileName, ignoring case;
		/// a missing DataDocument counts as a null name.
		/// </summary>
		public IPageData FindFile(string fileName)
		{
			return Find<IPageData>(item => item != null && string.Equals(item.DataDocument?.FileName, fileName, StringComparison.OrdinalIgnoreCase));
		}

		public bool ContainsFile(string fileName)
		{
			return Find<IPageData>(item => item != null && string.Equals(item.DataDocument?.FileName, fileName, StringComparison.OrdinalIgnoreCase)) != null;
		}

		/// <summary>
		/// Each item is passed through an as cast, so the predicate receives null for pages that
		/// are not TPage and must handle that, as the FindFile lambdas do.
		/// </summary>
		public TPage Find<TPage>(Predicate<TPage> predCondition) where TPage : class, IPage
		{
			return _lstItems.Find(item => predCondition.Invoke(item as TPage)) as TPage;
		}

		public int IndexOf(IPage item)
		{
			if (item == null)
			{
				return -1;
			}

			return _lstItems.IndexOf(item);
		}

		/// <summary>
		/// Reads the live list by index as the caller iterates, so changes made during enumeration
		/// affect what is yielded.
		/// </summary>
		public IEnumerable<TPage> Iterate<TPage>() where TPage : class, IPage
		{
			for (int intIndex = 0; intIndex < _lstItems.Count; intIndex++)
			{
				if (_lstItems[intIndex] is TPage tItem)
				{
					yield return tItem;
				}
			}
		}
		#endregion

		#region Collection Methods

		public event NotifyCollectionChangedEventHandler CollectionChanged;

		protected virtual void OnCollectionChanged(NotifyCollectionChangedAction changeAction)
		{
			_intChangeCount++;
			if (CollectionChanged != null)
			{
				var changeInfo = new NotifyCollectionChangedEventArgs(changeAction);
				CollectionChanged(this, changeInfo);
			}
		}

		protected virtual void OnCollectionChanged(NotifyCollectionChangedAction changeAction, IPage value, int intIndex)
		{
			_intChangeCount++;
			if (CollectionChanged != null)
			{
				var changeInfo = new NotifyCollectionChangedEventArgs(changeAction, value, intIndex);
				CollectionChanged(this, changeInfo);
			}
		}

		protected virtual void OnCollectionChanged(NotifyCollectionChangedAction changeAction, IPage value, int intIndex, int intOldIndex)
		{
			_intChangeCount++;
			if (CollectionChanged != null)
			{
				var changeInfo = new NotifyCollectionChangedEventArgs(changeAction, value, intIndex, intOldIndex);
				CollectionChanged(this, changeInfo);
			}
		}

		protected int _Add(IPage value)
		{
			var intIndex = _lstItems.Count;
			_lstItems.Add(value);
			OnCollectionChanged(NotifyCollectionChangedAction.Add, value, intIndex);
			return intIndex;
		}

		protected int _Insert(int index, IPage value)
		{
			_lstItems.Insert(index, value);
			OnCollectionChanged(NotifyCollectionChangedAction.Add, value, index);
			return index;
		}

		/// <summary>
		/// The Remove event is raised before Dispose, so handlers still see the page undisposed.
		/// </summary>
		protected void _RemoveAt(int intIndex, bool dispose)
		{
			IPage tItem = _lstItems[intIndex];
			_lstItems.RemoveAt(intIndex);
			OnCollectionChanged(NotifyCollectionChangedAction.Remove, tItem, intIndex);

			if (tItem != null && dispose)
			{
				tItem.Dispose();
			}
		}

		/// <summary>
		/// indexTo is applied after the item is taken out: with [A,B,C], moving 0 to 2 gives [B,C]
		/// and then [B,C,A].
		/// </summary>
		public int _Move(int indexFrom, int indexTo)
		{
			if (indexFrom == indexTo)
			{
				return indexTo;
			}

			var value = _lstItems[indexFrom];
			_lstItems.RemoveAt(indexFrom);
			_lstItems.Insert(indexTo, value);
			OnCollectionChanged(NotifyCollectionChangedAction.Move, value, indexTo, indexFrom);
			return indexTo;
		}

		/// <summary>
		/// Removes and disposes every page that is not IPageData. The flag makes the _CheckStart
		/// inside RemoveAll return early, so the list may be left empty for the page about to be
		/// added.
		/// </summary>
		private void _RemoveStart()
		{
			if (_checkingStart)
			{
				return;
			}
			if (_lockStart)
			{
				return;
			}

			_checkingStart = true;
			RemoveAll(page => !(page is IPageData));
			_checkingStart = false;
		}

		/// <summary>
		/// Adds a factory-made start page only when the list is empty, and returns at once while
		/// _RemoveStart is clearing pages.
		/// </summary>
		private void _CheckStart()
		{
			if (_checkingStart)
			{
				return;
			}

			_checkingStart = true;

			if (_lstItems.Count == 0)
			{
				_Add(_createStartPage());
			}

			_checkingStart = false;
		}

		#endregion
	}
}
