/*
 * Keeps the open cleaner containers in a list sorted by cleaner name and reports each change to
 * listeners. Add places an item after any entries with an equal name, found by binary search,
 * while Insert puts it at an index the caller gives and can break that order. Every change goes
 * through the protected helpers, which raise a CollectionChanged event and bump a change counter;
 * the public methods then raise a property change for Count. Lookups by file name ignore case,
 * while the sort compares names ordinally.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.Core.Common;
using WelmeLio.Core.Extensions;

namespace DataStream.WPFGUI.Model;

public class OpenCleanerCollection : NotificationObject, INotifyCollectionChanged, IReadOnlyList<ICleanerContainer>
{
	private readonly List<ICleanerContainer>                         _lstItems;
	private readonly IComparer<ICleanerContainer>                    _comparerModel = new OpenCleanerComparer();
	/// <summary>
	/// Incremented for every reported collection change, Replace included, even when no handler is
	/// attached, so ChangeCount moves whenever any change was reported.
	/// </summary>
	private          int                                             _intChangeCount;
	/// <summary>
	/// Backing delegate for the CollectionChanged event, exposed through explicit add and remove
	/// accessors.
	/// </summary>
	private          NotifyCollectionChangedEventHandler?            _collectionChanged;

	public OpenCleanerCollection()
	{
		_lstItems = new List<ICleanerContainer>();
	}

	#region INotifyCollectionChanged Members

	public int Count { get => _lstItems.Count; }

	public int ChangeCount { get => _intChangeCount; }

	/// <summary> Gets the element at the specified index </summary>
	public ICleanerContainer this[int index] { get => _lstItems[index]; }

	public IEnumerator<ICleanerContainer> GetEnumerator()
	{
		return _lstItems.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return _lstItems.GetEnumerator();
	}

	public ICleanerContainer Add(ICleanerContainer jobRules)
	{
		_Add(jobRules);
		RaisePropertyChanged(nameof(Count));

		return jobRules;
	}

	/// <summary>
	/// The index applies after any earlier copy of the item is removed: in [A, B, C], inserting A
	/// at 2 first leaves [B, C], then gives [B, C, A].
	/// </summary>
	public ICleanerContainer Insert(int index, ICleanerContainer jobRules)
	{
		_Insert(index, jobRules);

		RaisePropertyChanged(nameof(Count));

		return jobRules;
	}

	public bool Remove(ICleanerContainer jobRules)
	{
		int intIndex = _lstItems.IndexOf(jobRules);

		if(intIndex != -1)
		{
			_RemoveAt(intIndex);
			RaisePropertyChanged(nameof(Count));

			return true;
		}

		return false;
	}

	/// <summary>
	/// Tells the listeners that the cleaner of an open item was edited, saved or reloaded: a
	/// Replace event with the item as both its old and new value, at its index.
	/// </summary>
	public bool Replace(ICleanerContainer value)
	{
		int intIndex = _lstItems.IndexOf(value);

		if(intIndex == -1)
			return false;

		_intChangeCount++;
		_collectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, value, value, intIndex));

		return true;
	}

	public ICleanerContainer? Find(string fileName)
	{
		// Compares case-insensitively; an item with no cleaner yields a null file name, which
		// string.Equals counts as equal to a null fileName argument.
		return _lstItems.Find(handle => string.Equals(handle.DataCleaner?.FileName, fileName, StringComparison.OrdinalIgnoreCase));
	}

	public bool Contains(string fileName)
	{
		return _lstItems.Find(handle => string.Equals(handle.DataCleaner?.FileName, fileName, StringComparison.OrdinalIgnoreCase)) != null;
	}

	public ICleanerContainer? Find(Predicate<ICleanerContainer> predCondition)
	{
		return _lstItems.Find(predCondition);
	}

	public int IndexOf(ICleanerContainer item)
	{
		return _lstItems.IndexOf(item);
	}

	/// <inheritdoc />
	public event NotifyCollectionChangedEventHandler? CollectionChanged
	{
		add
		{
			_collectionChanged += value;
		}

		remove
		{
			_collectionChanged -= value;
		}
	}

	protected virtual void OnCollectionChanged(NotifyCollectionChangedAction changeAction)
	{
		_intChangeCount++;

		if(_collectionChanged != null)
		{
			var e = new NotifyCollectionChangedEventArgs(changeAction);
			_collectionChanged(this, e);
		}
	}

	protected virtual void OnCollectionChanged(NotifyCollectionChangedAction changeAction, ICleanerContainer value, int intIndex)
	{
		_intChangeCount++;

		if(_collectionChanged != null)
		{
			var e = new NotifyCollectionChangedEventArgs(changeAction, value, intIndex);
			_collectionChanged(this, e);
		}
	}

	/// <summary>
	/// Returns the sorted position used, which is also the index the Add event reports.
	/// </summary>
	protected int _Add(ICleanerContainer value)
	{
		int intIndex = _FindAddLocation(value);

		_lstItems.Insert(intIndex, value);
		OnCollectionChanged(NotifyCollectionChangedAction.Add, value, intIndex);

		return intIndex;
	}

	protected int _Insert(int index, ICleanerContainer value)
	{
		// Returns the item's old index, or -1 when it was not in the list, not the index it now
		// holds; a moved item raises a Remove event and then an Add event.
		int intIndex = _lstItems.IndexOf(value);

		if(intIndex != -1)
			_RemoveAt(intIndex);

		_lstItems.Insert(index, value);

		OnCollectionChanged(NotifyCollectionChangedAction.Add, value, index);

		return intIndex;
	}

	protected void _RemoveAt(int intIndex)
	{
		var value = _lstItems[intIndex];

		_lstItems.RemoveAt(intIndex);

		OnCollectionChanged(NotifyCollectionChangedAction.Remove, value, intIndex);
	}

	private int _FindAddLocation(ICleanerContainer tModel)
	{
		// The lambda ignores its first argument and compares each list item with the new one; a
		// negative result is taken as the bitwise complement of the insertion point, so -3 becomes
		// 2.
		int intIndex = Collection.BinarySearch<ICleanerContainer, ICleanerContainer>(_lstItems, tModel, (model, item) => _comparerModel.Compare(item, tModel));

		if(intIndex < 0)
		{
			intIndex = ~intIndex;
			return intIndex;
		}

		// A match may land on any of several equal names, so walk forward past them: with names
		// [A, B, B, C] and a new B, the walk stops at 3 and the new item follows the existing
		// ones.
		while(intIndex < _lstItems.Count)
		{
			if(_comparerModel.Compare(_lstItems[intIndex], tModel) != 0)
				break;

			intIndex++;
		}

		return intIndex;
	}

	#endregion
}
