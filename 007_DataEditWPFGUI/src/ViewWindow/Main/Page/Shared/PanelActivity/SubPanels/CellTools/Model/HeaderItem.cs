/*
 * Holds a name/value pair and reports each change to either text to its owning
 * HeaderItemCollection by incrementing that collection's change count. The collection sets Owner
 * when the item is added and clears it when the item is removed, so a detached item counts
 * nothing.
 */
using WelmeLio.Core.Common;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.CellTools.Model;

public class HeaderItem : NotificationObject
{
	private HeaderItemCollection? _owner;

	private string _headerName;

	private string _headerValue;

	public string HeaderName
	{
		get
		{
			return _headerName;
		}
		set
		{
			// The count increases only when SetAndNotify reports a change, so assigning the same
			// text again is not counted.
			if (SetAndNotify(ref _headerName, value, "HeaderName"))
			{
				_owner?._IncChangeCount();
			}
		}
	}

	public string HeaderValue
	{
		get
		{
			return _headerValue;
		}
		set
		{
			if (SetAndNotify(ref _headerValue, value, "HeaderValue"))
			{
				_owner?._IncChangeCount();
			}
		}
	}

	public HeaderItemCollection? Owner
	{
		get
		{
			return _owner;
		}
		internal set
		{
			_owner = value;
		}
	}

	public HeaderItem()
	{
		_headerName = string.Empty;
		_headerValue = string.Empty;
	}

	/// <summary>
	/// Both texts must be non-empty; for example, name "A" with an empty value is invalid.
	/// </summary>
	public bool IsValid()
	{
		if (!string.IsNullOrEmpty(_headerName))
		{
			return !string.IsNullOrEmpty(_headerValue);
		}
		return false;
	}

	internal void FireChanged()
	{
	}
}
