/*
 * Holds the open job containers in a list sorted by their job rules' name and reports each change
 * to listeners, using the same mechanics as the open cleaner list but with no Replace method. Add
 * finds its place by binary search and lands after entries with an equal name, Insert uses the
 * caller's index, and Remove finds the item through IndexOf. Each change passes through the
 * protected helpers, which raise CollectionChanged and bump the change counter before the public
 * method raises a property change for Count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using WelmeLio.Core.Common;
using WelmeLio.Core.Extensions;
using DataStream.WPFGUI.WindowView.Main.Interface;

namespace DataStream.WPFGUI.Model;

public class OpenJobCollection : NotificationObject, INotifyCollectionChanged, IReadOnlyList<IJobContainer>
{
	private readonly List<IJobContainer>                         _lstItems;
	private readonly IComparer<IJobContainer>                    _comparerModel = new OpenJobComparer();
	/// <summary>
	/// Counts every reported change, whether or not a handler is attached.
	/// </summary>
	private          int                                         _intChangeCount;
	private          NotifyCollectionChangedEventHandler?        _collectionChanged;

	public OpenJobCollection()
	{
		_lstItems = new List<IJobContainer>();
	}

	#region INotifyCollectionChanged Members

	public int Count { get => _lstItems.Count; }

	public int ChangeCount { get => _intChangeCount; }

	/// <summary> Gets the element at the specified index </summary>
	public IJobContainer this[int index] { get => _lstItems[index]; }

	public IEnumerator<IJobContainer> GetEnumerator()
	{
		return _lstItems.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return _lstItems.GetEnumerator();
	}

	public IJobContainer Add(IJobContainer jobRules)
	{
		_Add(jobRules);
		RaisePropertyChanged(nameof(Count));

		return jobRules;
	}

	public IJobContainer Insert(int index, IJobContainer jobRules)
	{
		_Insert(index, jobRules);

		RaisePropertyChanged(nameof(Count));

		return jobRules;
	}

	public bool Remove(IJobContainer jobRules)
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

	public IJobContainer? Find(string fileName)
	{
		// Case-insensitive match on the job rules' file name; a container with no job rules
		// matches only a null fileName.
		return _lstItems.Find(handle => string.Equals(handle.JobRules?.FileName, fileName, StringComparison.OrdinalIgnoreCase));
	}

	public bool Contains(string fileName)
	{
		return _lstItems.Find(handle => string.Equals(handle.JobRules?.FileName, fileName, StringComparison.OrdinalIgnoreCase)) != null;
	}

	public IJobContainer? Find(Predicate<IJobContainer> predCondition)
	{
		return _lstItems.Find(predCondition);
	}

	public int IndexOf(IJobContainer item)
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

	protected virtual void OnCollectionChanged(NotifyCollectionChangedAction changeAction, IJobContainer value, int intIndex)
	{
		_intChangeCount++;

		if(_collectionChanged != null)
		{
			var e = new NotifyCollectionChangedEventArgs(changeAction, value, intIndex);
			_collectionChanged(this, e);
		}
	}

	protected int _Add(IJobContainer value)
	{
		int intIndex = _FindAddLocation(value);

		_lstItems.Insert(intIndex, value);
		OnCollectionChanged(NotifyCollectionChangedAction.Add, value, intIndex);

		return intIndex;
	}

	/// <summary>
	/// Removing an existing copy first raises a Remove event, then the Add event at the new index;
	/// the return value is the old index or -1.
	/// </summary>
	protected int _Insert(int index, IJobContainer value)
	{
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

	private int _FindAddLocation(IJobContainer tModel)
	{
		// A negative search result is the bitwise complement of the insertion point, so the item
		// goes where the sort order places it.
		int intIndex = Collection.BinarySearch<IJobContainer, IJobContainer>(_lstItems, tModel, (model, item) => _comparerModel.Compare(item, tModel));

		if(intIndex < 0)
		{
			intIndex = ~intIndex;
			return intIndex;
		}

		// Steps past every entry with an equal name so the new item lands after them, keeping
		// equal names in the order they were added.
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
