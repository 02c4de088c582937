using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect;
using WelmeLio.Core.MVVM.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Model;

/// <summary>
/// Ordered, owning list of activity panels. Search and Replace share one slot, and removed or
/// cleared panels are disposed here.
/// </summary>
public class ActivityPanelModelCollection : BoundCollection<IActivityPanel>
{
	internal ActivityPanelModelCollection()
	{
	}

	/// <summary>
	/// Display panel.
	/// </summary>
	public int ShowActivity(
		ActivityPanelType panelType,
		Func<ActivityPanelType, IActivityPanel> funcCreate)
	{
		// Normalize requested type
		var lookupType = panelType == ActivityPanelType.Replace
			? ActivityPanelType.Search
			: panelType;

		var index = FindType(lookupType, out var addPosition);
		IActivityPanel result;

		// If funcCreate returns null, nothing is added and -1 is returned.
		if (index == -1)
		{
			result = funcCreate(lookupType);
			if (result != null)
			{
				index = Insert(addPosition, result);
			}
		}
		else
		{
			result = this[index];
		}

		// A reused panel also switches mode, so asking for Replace turns an open Search panel into
		// replace mode and back.
		if (result is PanelActivitySearchModel searchPanel)
		{
			// Always update mode
			searchPanel.EnableReplace = panelType == ActivityPanelType.Replace;
		}

		return index;
	}


	/// <summary>
	/// Create and add if necessary.
	/// Update search mode of panel regardless.
	/// </summary>
	public int EnsureActivity(
		ActivityPanelType panelType,
		Func<ActivityPanelType, IActivityPanel> funcCreate)
	{
		// Normalize requested type
		var lookupType = panelType == ActivityPanelType.Replace
			? ActivityPanelType.Search
			: panelType;

		var index = FindType(lookupType, out var addPosition);
		IActivityPanel result;

		if (index == -1)
		{
			result = funcCreate(lookupType);
			if (result != null)
			{
				index = Insert(addPosition, result);
			}
		}
		else
		{
			result = this[index];
		}

		if (result is PanelActivitySearchModel searchPanel)
		{
			// Always update mode
			searchPanel.EnableReplace = panelType == ActivityPanelType.Replace;

			// Raises a Replace notification for the same item, so bound views refresh for the mode
			// change even when nothing was added.
			OnCollectionChanged(
				NotifyCollectionChangedAction.Replace,
				result,
				result,
				index);
		}

		return index;
	}

	public TPanel FindInstance<TPanel>()
		where TPanel : class, IActivityPanel
	{
		for (var i = 0; i < Count; i++)
		{
			if (this[i] is TPanel typed) return typed;
		}

		return null;
	}

	/// <summary>
	/// Get index of panel type, and where it would be added if it was
	/// then added.
	/// </summary>
	public int FindType(ActivityPanelType panelType, out int addPosition)
	{
		var i = 0;
		addPosition = 0;

		// Search + Replace share one slot
		panelType = panelType == ActivityPanelType.Replace
			? ActivityPanelType.Search
			: panelType;

		for (; i < Count; i++)
		{
			var existing = this[i];

			var normalizedExisting =
				existing.PanelType == ActivityPanelType.Replace
					? ActivityPanelType.Search
					: existing.PanelType;

			// Stored Replace panels count as Search, so a lookup of either type finds the one
			// shared slot.
			if (normalizedExisting == panelType)
			{
				return i;
			}

			// Insert new panels after lower ordered ones
			if (panelType > normalizedExisting)
			{
				addPosition = i + 1;
			}
		}

		return -1;
	}

	/// <summary>
	/// Deletes the existing instances of either search or replace panel types
	/// if they are not in the requested list.
	/// </summary>
	/// <param name="setPanelTypes">Panel types, specifically must contain ActivityPanelType.Search.</param>
	public int RemoveShared(HashSet<ActivityPanelType> setPanelTypes)
	{
		var removeCount = 0;

		for (var i = 0; i < Count;)
		{
			IActivityPanel existing = this[i];
			bool toRemove = false;

			// Only Search, Replace and Find are candidates. The raw stored type is checked,
			// without merging Replace into Search.
			switch (existing.PanelType)
			{
				case ActivityPanelType.Search:
				case ActivityPanelType.Replace:
					if (!setPanelTypes.Contains(existing.PanelType))
					{
						toRemove = true;
					}
					break;
			}

			if (toRemove)
			{
				// Removing shifts the next item into index i. Removal also disposes the panel.
				RemoveAt(i); // DO NOT increment i
				removeCount++;
			}
			else
			{
				i++;
			}
		}

		return removeCount;
	}

	protected override void OnItemAdded(IActivityPanel tModelView)
	{
		base.OnItemAdded(tModelView);
	}

	protected override void OnItemRemoving(IActivityPanel tModelView)
	{
		// The collection owns its panels. Removal disposes them, so a removed panel must not be
		// reused.
		tModelView.Dispose();
		base.OnItemRemoving(tModelView);
	}

	protected override void OnListClearing()
	{
		foreach (IActivityPanel item in this)
		{
			item?.Dispose();
		}

		base.OnListClearing();
	}
}
